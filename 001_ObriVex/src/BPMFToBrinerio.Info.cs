/*
 * Pairs a Brinerio key with a BPMF key as one value, set together through the constructor.
 */
namespace ObriVex
{
    partial class BPMFToBrinerio
    {
        public struct BPMFToBrinerioInfo
        {
            public string  BrinerioKey;
            public string BPMFKey;

            public BPMFToBrinerioInfo(string brinerio, string bpmf)
            {
                BrinerioKey = brinerio;
                BPMFKey = bpmf;
            }
        }       
    }
}
