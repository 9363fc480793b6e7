namespace DrateRio
{
    /// <summary>
    /// Told when a call has ended: Success, or the Error that stopped it.
    /// </summary>
    public delegate void FinishedDelegate(FinishData data);

    /// <summary>
    /// Told each frame how far a layer has come through its start..end range, from 0 to 1.
    /// </summary>
    public delegate void ProgressDelegate(float progress);

    /// <summary>
    /// The result reported to a FinishedDelegate; a default one is a failure.
    /// </summary>
    public struct FinishData
    {
        public bool Success { get; set; }
        public string Error { get; set; }

        public FinishData(bool success, string error)
        {
            Success = success;
            Error = error;
        }
    }
}
