// Stand-in for the UniRate rating plug-in: no store page can be opened here, so a request to rate
// is only counted.
public class UniRate
{
    public static UniRate Instance { get; } = new UniRate();

    public int RateRequests { get; private set; }

    public void RateIfNetworkAvailable() => RateRequests++;
}
