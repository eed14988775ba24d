using Dalrozo.Data.Models.Ressources;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Groupe d'utilisateurs
    /// </summary>
    public class Groupe : Entity
    {
        /// <summary>
        /// Etiquette du groupe
        /// </summary>
        [Required]
        [StringLength(50)]
        public string Libelle { get; set; }

        /// <summary>
        /// Liste des utilisateurs compris dans le groupe
        /// </summary>
        public virtual ICollection<Utilisateur> Utilisateurs { get; set; }

    }

    /// <summary>
    /// Autorisation qu'a un groupe d'utilisateur d'effectuer une action quelconque
    /// </summary>
    public class GroupeAction : UtilisateurActionBase
    {
        /// <summary>
        /// Identifiant du groupe d'utilisateur
        /// </summary>
        public int GroupeId { get; set; }
    }

    /// <summary>
    /// Menu masqué pour un groupe d'utilisateur
    /// </summary>
    public class GroupeMenuMasque : TimeStampedEntity
    {
        /// <summary>
        /// Identifiant du groupe d'utilisateurs
        /// </summary>
        public int GroupeId { get; set; }
        /// <summary>
        /// Groupe d'utilisateurs
        /// </summary>
        public Groupe Groupe { get; set; }
        /// <summary>
        /// Identifiant du module
        /// </summary>
        public ModuleId ModuleId { get; set; }
        /// <summary>
        /// Identifiant du menu
        /// </summary>
        public int MenuId { get; set; }
        /// <summary>
        /// Identifiant de la fonction
        /// </summary>
        public int FunctionId { get; set; }
    }

    /// <summary>
    /// Association des modules à leur clé de licence correspondante
    /// </summary>
    public class ModuleKeys : Dictionary<ModuleId, LicenceModuleKey>
    {
        /// <summary>
        /// Constructeur privé pour forcer l'utilisation du singleton
        /// </summary>
        private ModuleKeys()
        {
            // Several modules share TC while others have their own key. A module with no entry
            // here has no licence key, and an indexer lookup for it throws KeyNotFoundException.
            Add(ModuleId.Achat, LicenceModuleKey.TC);
            Add(ModuleId.Batiment, LicenceModuleKey.MM1);
            Add(ModuleId.Baux, LicenceModuleKey.MC9);
            Add(ModuleId.Budget, LicenceModuleKey.TC);
            Add(ModuleId.Contrat, LicenceModuleKey.MC3);
            Add(ModuleId.EspaceVert, LicenceModuleKey.MM3);
            Add(ModuleId.HOM, LicenceModuleKey.TC);
            Add(ModuleId.Intervention, LicenceModuleKey.TC);
            Add(ModuleId.Patrimoine, LicenceModuleKey.MC2);
            Add(ModuleId.ParcAuto, LicenceModuleKey.MM5);
            Add(ModuleId.References, LicenceModuleKey.TC);
            Add(ModuleId.Ressources, LicenceModuleKey.TC);
            Add(ModuleId.Statistiques, LicenceModuleKey.TC);
            Add(ModuleId.Stock, LicenceModuleKey.TC);
            Add(ModuleId.Voirie, LicenceModuleKey.MM2);
            Add(ModuleId.Mobilier, LicenceModuleKey.MC13);
            Add(ModuleId.Fluides, LicenceModuleKey.MC5);
            Add(ModuleId.Carburants, LicenceModuleKey.CAR);
            Add(ModuleId.PretDeMateriel, LicenceModuleKey.MM6);
        }

        /// <summary>
        /// Built once during static initialisation. Dictionary.Add throws on a duplicate key, so
        /// adding the same ModuleId twice makes any use of the class fail with a
        /// TypeInitializationException.
        /// </summary>
        private static ModuleKeys _instance = new ModuleKeys();

        /// <summary>
        /// Instance singleton, seule instance de ModuleKeys à utiliser.
        /// </summary>
        public static ModuleKeys Instance { get { return _instance; } }
    }
}
