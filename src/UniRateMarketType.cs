/// <summary>
/// Two store choices with explicit values, so their integers stay fixed.
/// </summary>
public enum UniRateMarketType
{
	GooglePlay = 0,
	AmazonAppstore = 1,
}
