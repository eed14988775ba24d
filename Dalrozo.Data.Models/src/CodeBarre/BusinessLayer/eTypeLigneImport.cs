/*
 * Names the kinds of import line with fixed codes 1 to 35; the codes run without gaps, and Retour,
 * ControleFamille and ControleStock take 33 to 35.
 */
namespace CodeBarre.BusinessLayer
{
	public enum eTypeLigneImport
	{
		SBT =1,
		BSF = 2,
		SOR = 3,
		INV = 4,
		SSER = 5,
		SHSER = 6,
		SHVEH=7,
		SHDEM=8,
		SHAGT=9,
		ENTST=10,
		ENTBS =11,
		SBPR=12,
		STA=13,
		PHOM=14,
		ENTBP=15,
		RHOM= 16,
		SEQ=17,
		SVEH=18,
		SBTR=19,
		INVM=20,
		PST=21,
		PCS=22,
		RLM=23,
		INVV=24,
		RCCT=25,
		RTCT=26,
        EHOM = 27 ,
        MAR = 28,
        TRM = 29,
        SDFR=30,
        ENTDF = 31,
		ENTBT=32,

		Retour = 33,
		ControleFamille = 34,
		ControleStock = 35
	}

}
