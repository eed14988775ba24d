namespace Dalrozo.Data.Models.Patrimoine
{
    /// <summary>
    /// Asset type row of the Type_Patrimoine table, for web-service exchange.
    /// </summary>
    public class TypePatrimoineWS : Entity
    {
        /// <summary>
        /// Libellé du type de patrimoine
        /// </summary>
        public string Libelle { get; set; }
    }
}
