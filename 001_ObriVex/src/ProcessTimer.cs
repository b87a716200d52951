namespace ObriVex
{
    /// <summary>
    /// Held by LoadingForm; the form uses nothing of it beyond creating it.
    /// </summary>
    internal class ProcessTimer
    {
    }
}
