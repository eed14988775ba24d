using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
	/// <summary>
	/// Mapping de la classe Batiment
	/// </summary>
	public class BatimentMap : DalrozoEntityTypeConfiguration<Batiment>
	{
		/// <summary>
		/// Constructeur
		/// </summary>
		public BatimentMap()
		{
			// Séquence de la table
			this.CodeSequence = CodeSequence.Patrimoine_Batiments;

			// Besides the internal sequence, buildings also take an external number whose scheme
			// is chosen by this value.
			this.TypeNumerotationExterne = TypeNumerotationExterne.BatimentNumeroExterne;
		}
	}
}
