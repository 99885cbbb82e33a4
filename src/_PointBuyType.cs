//포인트 구매 항목 (PlayerData.buyAds)
public enum _PointBuyType
{
	none = 0,
	antiAds = 1
}
