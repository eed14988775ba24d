namespace Dalrozo.Data.Models.Configuration
{
	/// <summary>
	/// Values are implicit, from 0 (Client) to 12 (CAR). Reordering changes every key after the
	/// move.
	/// </summary>
	public enum LicenceModuleKey
	{
		Client,
		TC,
		MC2,
		MC3,
		MC5,
		MC9,
		MC13,
		MM1,
		MM2,
		MM3,
		MM5,
		MM6,
		CAR,

		/// <summary>
		/// None follows CAR as 13 and names no module.
		/// </summary>
		None
	}
}
