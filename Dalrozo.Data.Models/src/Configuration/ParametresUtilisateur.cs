using System.IO;
using System.Xml.Serialization;

namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Paramètres d'un utilisateur stockés en XML
    /// </summary>
    public class ParametresUtilisateur : TimeStampedEntity
    {
        /// <summary>
        /// Code de l'utilisateur
        /// </summary>
        public int CodeUser { get; set; }
        /// <summary>
        /// Type de paramètre
        /// </summary>
        public TypeParametreUtilisateur TypeParameter { get; set; }
        /// <summary>
        /// Valeur sérialisée du paramètre
        /// </summary>
        public string Parameter { get; set; }

        /// <summary>
        /// Désérialise les valeurs du paramètre
        /// </summary>
        public T GetValues<T>()
        {
            // Any failure, including a null Parameter or XML for another type, returns default(T).
            // A caller therefore cannot tell a missing value from a corrupt one.
            try
            {
                using (TextReader reader = new StringReader(Parameter))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    return (T)serializer.Deserialize(reader);
                }
            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// Sérialise les valeurs dans le paramètre
        /// </summary>
        public void SetValues<T>(T value)
        {
            // Unlike GetValues, serialisation errors propagate, and Parameter stays unchanged when
            // they occur.
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (TextWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, value);
                Parameter = writer.ToString();
            }
        }
    }
}
