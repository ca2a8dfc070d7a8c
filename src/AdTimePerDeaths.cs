/// <summary>
/// One entry of the interstitial timer table: from minDeaths deaths on, an interstitial may show
/// after time seconds of play.
/// </summary>
[System.Serializable]
public struct AdTimePerDeaths
{
    public float time;
    public int minDeaths;
}
