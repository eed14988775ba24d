using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Services.Interventions
{
    /// <summary>
	/// Interface du service des entités qui correspondent à un "bon", c'est à dire qui gère des heures
	/// </summary>
    public interface IBonHeuresService : IBonEtatTravauxService, IBonFacturableService
    {
        /// <summary>
        /// Retourne la valeur par défaut utilisée pour la facturation de la main d'oeuvre
        /// </summary>
        ParametreConfigApplication FacturationMainOeuvreValeurDefautParametre { get; }

        /// <summary>
        /// Retourne la valeur par défaut utilisée pour la facturation des bails d'habitation
        /// </summary>
        ParametreConfigApplication FacturationBSDefautParametre { get; }

        /// <summary>
        /// Retourne la valeur par défaut utilisée pour la facturation des directions
        /// </summary>
        ParametreConfigApplication FacturationDFDefautParametre { get; }

        /// <summary>
        /// Retourne la valeur par défaut utilisée pour la facturation des véhicules
        /// </summary>
        ParametreConfigApplication FacturationVehiculeValeurDefautParametre { get; }

        /// <summary>
        /// Retourne la valeur par défaut utilisée pour la facturation des "Livraison AR"
        /// </summary>
        ParametreConfigApplication FacturationLivraisonARValeurDefautParametre { get; }

        /// <summary>
        /// Retourne la valeur par défaut utilisée pour la facturation des "Livraison PE"
        /// </summary>
        ParametreConfigApplication FacturationLivraisonPEValeurDefautParametre { get; }

        /// <summary>
        /// Retourne la valeur par défaut utilisée pour la facturation des "Prêt de véhicules"
        /// </summary>
        ParametreConfigApplication FacturationPretValeurDefautParametre { get; }
        
        /// <summary>
        /// Ajoute une heure de type agent
        /// </summary>
        /// <param name="entity">L'entité qui contient l'heure</param>
        /// <param name="amount">Le montant à ajouter</param>
        /// <param name="facturable">Est-ce que les heures doivent être facturées ?</param>
        /// <param name="nbHeures">Nombre d'heures</param>
        void AddHeureAgent(BonHeureEntity entity, decimal amount, bool facturable, decimal nbHeures);

        /// <summary>
        /// Ajoute une heure de type véhicule
        /// </summary>
        /// <param name="entity">L'entité qui contient l'heure</param>
        /// <param name="amount">Le montant à ajouter</param>
        /// <param name="facturable">Est-ce que les heures doivent être facturées ?</param>
        void AddHeureVehicule(BonHeureEntity entity, decimal amount, bool facturable);

        /// <summary>
        /// Ajoute une heure de type diverses fournitures
        /// </summary>
        /// <param name="entity">L'entité qui contient l'heure</param>
        /// <param name="amount">Le montant à ajouter</param>
        /// <param name="facturable">Est-ce que les heures doivent être facturées ?</param>
        void AddDiversFourniture(BonHeureEntity entity, decimal amount, bool facturable);

    }
}
