namespace Dalrozo.Data.Models.Magasins
{
    /// <summary>
    /// Transfer order header between stores; its lines point to it.
    /// </summary>
    public class BonDeTransfert : NumberEntity
    {
    }
}
