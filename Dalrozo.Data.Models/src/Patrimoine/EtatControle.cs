/*
 * State recorded on a control intervention, belonging to one CategorieEtatControle through
 * CategorieEtatsId.
 */
namespace Dalrozo.Data.Models.Patrimoine
{
    using System.ComponentModel.DataAnnotations;

    public class EtatControle : Entity
    {

        public string Libelle { get; set; }

        public int CategorieEtatsId { get; set; }

        public virtual CategorieEtatControle CategorieEtats { get; set; }
    }
}
