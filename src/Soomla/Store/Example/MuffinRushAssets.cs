namespace Soomla.Store.Example {

	/// <summary>
	/// The goods sold: cat packs of each colour (the shop's and the cat buttons'), meteor packs (the shop's
	/// and the meteor button's) and the ad removal.
	/// </summary>
	public class MuffinRushAssets : IStoreAssets {

		public string[] GetGoods () {
			return new string[] {
				"2_red_cats", "5_red_cats", "10_red_cats",
				"2_white_cats", "5_white_cats", "10_white_cats",
				"2_yellow_cats", "5_yellow_cats", "10_yellow_cats",
				"2_black_cats", "5_black_cats", "10_black_cats",
				"2_green_cats", "5_green_cats", "10_green_cats",
				"20_meteor", "50_meteor", "80_meteor",
				"noads"
			};
		}
	}
}
