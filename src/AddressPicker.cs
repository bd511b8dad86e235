/*
 * Three linked scroll lists for province, city and district, filled from the address JSON. Picking
 * a province fills the city list and selects its first city. Picking a city fills the district
 * list and selects its first district. The deepest selection reports the full address through
 * selectedAddress.
 */
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;
using AssemblyCSharp;

public class AddressPicker : MonoBehaviour
{
	public Scroller mProvinceScroller;
	public Scroller mCityScroller;
	public Scroller mAreaScroller;

	//     prefab dui ying item
	AddressApdaper mProvinceAdapter = new AddressApdaper ();
	CityAdaper mCityAdapter = new CityAdaper ();
	AreasApdaper mAreaAdapter = new AreasApdaper ();
	public AreasBean areas;
	public ProvinceBean selectedProvince;
	public CityBean selectedCity;
	public string selectedArea;

	bool mIsClickLast = true;
	bool mIsClickMid = true;

	/// <summary>
	/// Receives province, city and district, where district is empty when the city has none. The
	/// flag is false when the report came from a cascade started at a higher level.
	/// </summary>
	public System.Action<string, string, string, bool> selectedAddress;

	void Start ()
	{
		// InitData runs 0.1 s after Start, so until then the scrollers have no adapters and no
		// data.
		Invoke ("InitData", 0.1f);
	}

	void Update ()
	{
	}

	void InitData ()
	{
		// 省市区数据
		TextAsset textAssets = Resources.Load<TextAsset> ("Texts/area");
		string text = textAssets.text;
		areas = SOLRIVANJsonUtils.DeserializeWithString<AreasBean> (text);

		// 设置市区 adapter
		mCityScroller.SetAdapter (mCityAdapter);
		mAreaScroller.SetAdapter (mAreaAdapter);
		// 设置省数据 adapter
		mProvinceAdapter.setData (areas.address);
		mProvinceScroller.SetAdapter (mProvinceAdapter);

		selectedProvince = areas.address [0];
		// mIsClickMid is false only while this handler runs. A city-level report fired from inside
		// SetSelected therefore carries false, while a city picked directly reports true.
		// mIsClickLast does the same for district reports.
		mProvinceScroller.SelectedItem = (item, index) => {
			mIsClickMid = false;
			selectedProvince = areas.address [index];
			mCityAdapter.setData (selectedProvince.cities);
			mCityScroller.Refresh ();
			mCityScroller.SetSelected (0);
			mIsClickMid = true;
		};

		mCityScroller.SelectedItem = (item, index) => {
			mIsClickLast = false;
			selectedCity = selectedProvince.cities [index];
			mAreaAdapter.setData (selectedCity.areas);
			mAreaScroller.Refresh ();
			// A city with no districts reports at once with an empty district, because no district
			// selection will follow.
			if (selectedCity.areas.Count > 0) {
				mAreaScroller.SetSelected (0);
			} else {
				selectedArea = string.Empty;
				if (selectedAddress != null) {
					selectedAddress (selectedProvince.state, selectedCity.city, selectedArea, mIsClickMid);
				}
			}
			mIsClickLast = true;
		};

		mAreaScroller.SelectedItem = (item, index) => {
			selectedArea = selectedCity.areas [index];
			if (selectedAddress != null) {
				selectedAddress (selectedProvince.state, selectedCity.city, selectedArea, mIsClickLast);
			}
		};

		mProvinceScroller.SetSelected (0);

	}
}
