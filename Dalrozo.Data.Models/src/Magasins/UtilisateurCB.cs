/*
 * User account with a login, a password, a required display name of up to 71 characters and a
 * number, each length-limited by StringLength.
 */
using Dalrozo.Data.Models.Commun;
using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Magasins
{
    public class UtilisateurCB : Entity
    {
        #region Proprietes

        [StringLength(50)]
        public string Login { get; set; }

        [StringLength(30)]
        public string Password { get; set; }

        [StringLength(71), Required]
        public string Name { get; set; }

        [StringLength(30)]
        public string Number { get; set; }

        #endregion
    }
}
