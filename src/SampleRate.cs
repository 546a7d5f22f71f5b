/// <summary>
/// Samples read from the music spectrum per update.
/// </summary>
public enum SampleRate
{
    S64 = 64,
}

/// <summary>
/// How AudioSpectrue turns samples into bars: averaged over each bar's samples, or one sample each.
/// </summary>
public enum AnmSampleType
{
    Average,
    Random,
}
