namespace Dalrozo.Data.SelfHosting.Controllers
{
    /// <summary>
    /// Action names shared by the controllers.
    /// </summary>
    public static class DtoController
    {
        /// <summary>
        /// Action of the "ActionApi" route when the URL names none.
        /// </summary>
        public const string DefaultAction = "Default";
    }
}
