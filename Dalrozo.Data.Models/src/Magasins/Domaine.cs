/*
 * Classification domain for article models, identified by its label.
 */
namespace Dalrozo.Data.Models.Magasins
{
    public class Domaine : Entity
    {
        #region Proprietes
        public string Libelle { get; set; }
        #endregion
    }
}
