using System;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.OpenData
{
    /// <summary>
    /// Requête d'export open data planifiée : un jeu de données du catalogue de la collectivité.
    /// </summary>
    public class Requete : Entity
    {
        #region Collectivité

        /// <summary>
        /// Identifiant du tiers collectivité
        /// </summary>
        public int IdCollectivite { get; set; }

        /// <summary>
        /// Tiers collectivité productrice du jeu de données
        /// </summary>
        public virtual Tiers Tiers { get; set; }

        #endregion

        #region Catalogue

        /// <summary>
        /// Identifiant du jeu de données dans le catalogue
        /// </summary>
        public string identifiant { get; set; }

        /// <summary>
        /// Titre du jeu de données
        /// </summary>
        public string titre { get; set; }

        /// <summary>
        /// Description du jeu de données
        /// </summary>
        public string description { get; set; }

        /// <summary>
        /// Identifiant de la thématique
        /// </summary>
        public int IdTheme { get; set; }

        /// <summary>
        /// Thématique
        /// </summary>
        public virtual Thematique Thematique { get; set; }

        /// <summary>
        /// Identifiant de la source
        /// </summary>
        public int Idsource { get; set; }

        /// <summary>
        /// Source
        /// </summary>
        public virtual Source Source { get; set; }

        /// <summary>
        /// Producteur
        /// </summary>
        public string producteur { get; set; }

        /// <summary>
        /// SIRET du producteur
        /// </summary>
        public string producteur_siret { get; set; }

        /// <summary>
        /// Couverture spatiale
        /// </summary>
        public string couverture_spaciale { get; set; }

        /// <summary>
        /// Maille de la couverture spatiale
        /// </summary>
        public int couv_spat_maille { get; set; }

        /// <summary>
        /// Début de la couverture temporelle
        /// </summary>
        public DateTime? couverture_temporelle_debut { get; set; }

        /// <summary>
        /// Fin de la couverture temporelle
        /// </summary>
        public DateTime couv_temp_fin { get; set; }

        /// <summary>
        /// Indique si la fin de la couverture temporelle est mise à jour automatiquement
        /// </summary>
        public bool fmaj_auto_date_fin { get; set; }

        /// <summary>
        /// Date de première publication
        /// </summary>
        public DateTime date_premiere_publication { get; set; }

        /// <summary>
        /// Date de mise à jour
        /// </summary>
        public DateTime date_maj { get; set; }

        /// <summary>
        /// Fréquence de mise à jour
        /// </summary>
        public int freq_maj { get; set; }

        /// <summary>
        /// Mots clés
        /// </summary>
        public string mot_cles { get; set; }

        /// <summary>
        /// Identifiant de la licence du jeu de données
        /// </summary>
        public int IDlicence { get; set; }

        /// <summary>
        /// Format de sortie (CSV, XML)
        /// </summary>
        public string format_sortie { get; set; }

        /// <summary>
        /// URL du jeu de données
        /// </summary>
        public string url { get; set; }

        /// <summary>
        /// Nombre de ressources
        /// </summary>
        public int nombre_ressources { get; set; }

        #endregion

        #region Export

        /// <summary>
        /// Identifiant de la périodicité des exports
        /// </summary>
        public int Idperiodicite { get; set; }

        /// <summary>
        /// Périodicité des exports
        /// </summary>
        public virtual Periodicite Periodicite { get; set; }

        /// <summary>
        /// Heure d'export, en minutes depuis minuit
        /// </summary>
        public int heure_export { get; set; }

        /// <summary>
        /// Fichier contenant la requête SQL d'export
        /// </summary>
        public string requete_export { get; set; }

        /// <summary>
        /// Nom du fichier exporté, sans extension
        /// </summary>
        public string fichier_export { get; set; }

        /// <summary>
        /// Répertoire d'export
        /// </summary>
        public string chemin_export { get; set; }

        /// <summary>
        /// Indique si le fichier exporté n'a pas de ligne d'entête
        /// </summary>
        public bool fSansEntete { get; set; }

        /// <summary>
        /// Répertoire des journaux
        /// </summary>
        public string repertoire_log { get; set; }

        /// <summary>
        /// Indique si un fichier de journal est généré
        /// </summary>
        public bool fGenerer_fpj { get; set; }

        /// <summary>
        /// Indique si les erreurs sont envoyées par mail
        /// </summary>
        public bool fEnvoyerErreurParMail { get; set; }

        /// <summary>
        /// Adresses mail destinataires des erreurs
        /// </summary>
        public string mails_erreur { get; set; }

        #endregion
    }
}
