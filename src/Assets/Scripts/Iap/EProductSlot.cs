// The product a treasure card sells: each value is the name of a Unibill item, i.e. a product id of
// Configs/productsAndroid (IAPCardItem looks the item up by productSlot.ToString()).
public enum EProductSlot
{
	gems_pack_1,
	gems_pack_2,
	gems_pack_3
}
