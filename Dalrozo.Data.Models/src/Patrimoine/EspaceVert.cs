/*
 * A green-space equipment with TypePatrimoine EspaceVert, a getter-only equipment type code of 1
 * and a default icon of 4.
 */
namespace Dalrozo.Data.Models.Patrimoine
{
    public class EspaceVert : PatrimoineEquipement
    {
        public override TypePatrimoine TypePatrimoine { get { return TypePatrimoine.EspaceVert; } }

        public override int CodeTypeEquipement
        {
            get { return 1; }
        }
        public override int CodeIcone { get; set; } = 4;
    }
}
