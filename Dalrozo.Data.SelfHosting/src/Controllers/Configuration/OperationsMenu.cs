namespace Dalrozo.Data.SelfHosting.Controllers.Configuration
{
    /// <summary>
    /// Menus whose names the web service controllers pass to their License attribute.
    /// </summary>
    public enum OperationsMenu
    {
        PatrimoineCaracteristiques,
        PatrimoineElements
    }
}
