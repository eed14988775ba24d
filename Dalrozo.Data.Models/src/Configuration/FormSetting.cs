using System;

namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Paramètre par écran (AWA_FORM_SETTING), identifié par la fonction, l'écran et le paramètre.
    /// </summary>
    public class FormSetting
    {
        /// <summary>
        /// Identifiant de la fonction
        /// </summary>
        public int FunctionId { get; set; }

        /// <summary>
        /// Identifiant de l'écran
        /// </summary>
        public int FormId { get; set; }

        /// <summary>
        /// Identifiant du paramètre de l'écran
        /// </summary>
        public int FormSettingId { get; set; }

        /// <summary>
        /// Valeur numérique
        /// </summary>
        public short? ShortValue { get; set; }

        /// <summary>
        /// Valeur guid
        /// </summary>
        public Guid? GuidValue { get; set; }

        /// <summary>
        /// Valeur texte
        /// </summary>
        public string StringValue { get; set; }
    }
}
