/*
 * Row label for the address lists. initData shows a province's state, a city's name or a plain
 * area string, and ignores any other type. OnSelected switches the text between white and a fixed
 * dimmer color.
 */
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;

public class AddressItem : ScrollItem
{
	public Text mName;


	public override void initData<T> (T data)
	{
		if (data is ProvinceBean) {
			var _data=data as ProvinceBean;
			mName.text = _data.state;
		} else if (data is CityBean) {
			var _data = data as CityBean;
			mName.text = _data.city;
		} else if (data is string) {
			mName.text = data as string;
		}
	}

	public override void OnClick ()
	{
		base.OnClick ();
	}

	public override void OnSelected (bool selected)
	{
		base.OnSelected (selected);
		if (selected) {
			mName.color = Color.white;
		} else {
			mName.color = new Color (0.46666667f, 0.47843137f, 0.5254902f, 1);
		}
	}
}
