namespace RenmeTra.AccurateBid.Core.Enums
{
	public enum BSCheckType
	{
		/// <summary>
		/// Error is 0, so an unset BSCheckType reads as Error.
		/// </summary>
		Error,
		EconOnly,//只有经济标包，不含投标文件
		TBNoEcon,//这里包含资格标和非评标文件都是没有经济标的投标类型的简称
		TBWithEcon,//这里包含资格标和非评标文件都包含经济标投标文件类型的简称
		TBNoEcon_TechDoc,//WZ，非评标文件格式
		TBNoEcon_WithTechDoc,//INT，智能化
		TBWithEcon_NoTechDoc,///DZ，资格标文件格式
		TBWithEcon_TechDoc//INT，资格标+经济标格式
	}
}
