public class ENTToyProductBean
{
	public int id;
	public string name;
	//列表图片
	public string pic;
	//列表封面
	public string listCoverPic;
	//跳转外站
	public int skipExternal;
	//高亮“购买“显示
	public bool isHightlightBuy;
}
