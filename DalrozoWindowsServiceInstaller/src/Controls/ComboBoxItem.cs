using System;

namespace Dalrozo.WindowsServiceInstaller.Controls
{
    /// <summary>
    /// Label/value pair for data-bound combo boxes, sorted by its displayed text.
    /// </summary>
    class ComboBoxItem : IComparable
    {
        private string m_label;
        private object m_value;

        /// <summary>
        /// Initaialiser une nouvelle instance de la classe Item
        /// </summary>
        public ComboBoxItem()
        {
            // An empty label and DBNull value give an item that shows as blank.
            Label = string.Empty;
            Value = DBNull.Value;
        }

        /// <summary>
        /// Initaialiser une nouvelle instance de la classe Item
        /// </summary>
        /// <param name="label">texte affiché</param>
        /// <param name="value">Valeur associée</param>
        public ComboBoxItem(string label, object value)
        {
            // A null label is allowed; the Label getter then falls back to the value's text.
            Label = label;
            Value = value;
        }

        /// <summary>
        /// Initaialiser une nouvelle instance de la classe Item avec le label identique à la valeur
        /// </summary>
        /// <param name="value">Valeur associée</param>
        public ComboBoxItem(object value)
            :this(null, value)
        {
        }

        /// <summary>
        /// Obtient ou définit le label associé
        /// </summary>
        public string Label
        {
            get
            {
                // A null label is replaced by Value.ToString(), so a null Value with a null label
                // throws here.
                if (m_label == null)
                {
                    // Si le label n'a pas été initialisé, on essaye de le définir grâce
                    // à la valeur de la propriété Value (ToString)
                    return Value.ToString();
                }
                return m_label;
            }
            set { m_label = value; }
        }

        /// <summary>
        /// Obtient ou définit la valeur associée
        /// </summary>
        public object Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        /// <summary>
        /// Obtient le résultat de la propriété Label
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Label;
        }

        #region IComparable Members

        /// <summary>
        /// Permet un trie lors du chargement d'Item dans les CheckComboBox 
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        int IComparable.CompareTo(object obj)
        {
            // Compares displayed text with the current culture; obj must not be null.
            return string.Compare(this.ToString(), obj.ToString());
        }

        #endregion
    }
}
