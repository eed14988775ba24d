namespace Dalrozo.Data.SelfHosting.Controllers.Configuration
{
    /// <summary>
    /// Operations whose names the web service actions pass to their License attribute.
    /// </summary>
    public enum Operations
    {
        Obtenir
    }
}
