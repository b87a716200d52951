/*
 * Turns BPMF symbol strings into Brinerio key strings using a lookup table that the constructor
 * fills through createBPMFToBrinerioMappingData. getBrinerioKey looks up one symbol,
 * getReorderBrinerioKey sorts the characters of that key, and getReorderBrinerioKeyList splits the
 * input and joins the sorted results of every part with "+".
 */
using System;
using System.Collections.Generic;

namespace ObriVex {
    partial class BPMFToBrinerio {
        /// <summary>
        /// Lookup table keyed by a single BPMF string, filled once when the object is built.
        /// </summary>
        private Dictionary<string, BPMFToBrinerioInfo> m_bpmfToBrinerioKey = new Dictionary<string, BPMFToBrinerioInfo>();

        public BPMFToBrinerio() {
            createBPMFToBrinerioMappingData();
        }

        public BPMFToBrinerioInfo getReorderBrinerioKeyList(string bpmfInfo, char splitChar) {
            var bpmfs = bpmfInfo.Split(splitChar);
            var brinerioInfo = new BPMFToBrinerioInfo("", "");
            var initBrinerioInfo = new BPMFToBrinerioInfo("", "");
            foreach (var bpmf in bpmfs) {
                var reorderBrinerioInfo = getReorderBrinerioKey(bpmf);
                // If any part has no key, the method returns empty strings instead of a partial
                // join. For example, two parts that map to "ca" and "b" give "ac+b".
                if (!String.IsNullOrEmpty(reorderBrinerioInfo.BrinerioKey) && !String.IsNullOrEmpty(reorderBrinerioInfo.BPMFKey)) {
                    // The "+" goes in only after the first part, so the result never starts with a
                    // separator.
                    if (!String.IsNullOrEmpty(brinerioInfo.BrinerioKey) && !String.IsNullOrEmpty(brinerioInfo.BPMFKey)) {
                        brinerioInfo.BrinerioKey += "+";
                        brinerioInfo.BPMFKey += "+";
                    }
                    brinerioInfo.BrinerioKey += reorderBrinerioInfo.BrinerioKey;
                    brinerioInfo.BPMFKey += reorderBrinerioInfo.BPMFKey;
                } else {
                    return initBrinerioInfo;
                }
            }
            return brinerioInfo;
        }

        public BPMFToBrinerioInfo getReorderBrinerioKey(string bpmf) {
            var info = getBrinerioKey(bpmf);
            if (!String.IsNullOrEmpty(info.BrinerioKey) && !String.IsNullOrEmpty(info.BPMFKey)) {
                char[] chars = info.BrinerioKey.ToCharArray();
                // Sorting puts the key characters in a fixed order, so "ca" becomes "ac".
                Array.Sort(chars);
                string resultString = "";
                foreach(char ch in chars) {
                    resultString = resultString + ch;
                }
                info.BrinerioKey = resultString;
            }
            return info;
        }

        public BPMFToBrinerioInfo getBrinerioKey(string bpmf) {
            BPMFToBrinerioInfo info = new BPMFToBrinerioInfo("", "");
            if (m_bpmfToBrinerioKey.TryGetValue(bpmf, out info)) {
                // Underscores in stored keys become spaces, and trailing whitespace is trimmed
                // from the BPMF key.
                info.BrinerioKey = info.BrinerioKey.Replace("_", " ");
                info.BPMFKey = info.BPMFKey.TrimEnd();
            }
            return info;
        }
    }
}
