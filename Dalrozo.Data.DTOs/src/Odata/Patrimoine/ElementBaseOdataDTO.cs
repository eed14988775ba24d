/*
 * Abstract base for element DTOs, holding a label, a patrimony type, an editable flag and an icon
 * id, with subclasses supplying TypeElement.
 */
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.DTOs.Odata.Patrimoine
{
    public abstract class ElementBaseOdataDTO : DTO
    {
        [Odata("Libellé")]
        public string Libelle { get; set; }
        public abstract TypeElement TypeElement { get; }
        public TypePatrimoine TypePatrimoine { get; set; }

        [Odata("Modifiable")]
        public bool Modifiable { get; set; }
        public IconId IconId { get; set; }
    }
}
