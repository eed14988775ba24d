/*
 * Article family used to classify article models, identified by its label.
 */
namespace Dalrozo.Data.Models.Magasins
{
    public class Famille : Entity
    {
        #region Proprietes
        public string Libelle { get; set; }
        #endregion
    }
}
