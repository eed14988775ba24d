namespace Dalrozo.Data.Models.Enums.Patrimoine
{
    /// <summary>
    /// Identifiants des caractéristiques SIG des patrimoines (Caracteristique.Id), mêmes valeurs que CaracteristiqueEnum.
    /// </summary>
    public static class CaracteristiquePropriete
    {
        #region Bâtiment

        /// <summary>
        /// Code SIG d'un bâtiment (CaracteristiqueEnum.BatimentCodeSIG)
        /// </summary>
        public const int SIG = 107;

        /// <summary>
        /// URL SIG d'un bâtiment (CaracteristiqueEnum.BatimentUrlSIG)
        /// </summary>
        public const int SIGURL = 108;

        /// <summary>
        /// Latitude d'un bâtiment (CaracteristiqueEnum.BatimentLatitude)
        /// </summary>
        public const int SIGLatitude = 182;

        /// <summary>
        /// Longitude d'un bâtiment (CaracteristiqueEnum.BatimentLongitude)
        /// </summary>
        public const int SIGLongitude = 183;

        #endregion

        #region Espace vert

        /// <summary>
        /// Code SIG d'un espace vert (CaracteristiqueEnum.EspaceVertCodeSIG)
        /// </summary>
        public const int ObellicSIG = 203;

        /// <summary>
        /// URL SIG d'un espace vert (CaracteristiqueEnum.EspaceVertUrlSIG)
        /// </summary>
        public const int ObellicSIGURL = 204;

        /// <summary>
        /// Latitude d'un espace vert (CaracteristiqueEnum.EspaceVertLatitude)
        /// </summary>
        public const int ObellicSIGLatitude = 207;

        /// <summary>
        /// Longitude d'un espace vert (CaracteristiqueEnum.EspaceVertLongitude)
        /// </summary>
        public const int ObellicSIGLongitude = 208;

        /// <summary>
        /// Date de création SIG d'un espace vert; 209 supposé par analogie avec le 109 des bâtiments.
        /// </summary>
        public const int ProprieteSIGDateCreation = 209;

        #endregion

        #region Voirie

        /// <summary>
        /// Code SIG d'une voirie (CaracteristiqueEnum.VoirieCodeSIG)
        /// </summary>
        public const int VoirieSIG = 304;

        /// <summary>
        /// URL SIG d'une voirie (CaracteristiqueEnum.VoirieUrlSIG)
        /// </summary>
        public const int VoirieSIGURL = 305;

        /// <summary>
        /// Latitude d'une voirie (CaracteristiqueEnum.VoirieLatitude)
        /// </summary>
        public const int VoirieSIGLatitude = 308;

        /// <summary>
        /// Longitude d'une voirie (CaracteristiqueEnum.VoirieLongitude)
        /// </summary>
        public const int VoirieSIGLongitude = 309;

        /// <summary>
        /// Date de création SIG d'une voirie; 310 supposé (premier code libre après les coordonnées).
        /// </summary>
        public const int VoirieSIGDateCreation = 310;

        #endregion
    }
}
