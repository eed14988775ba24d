/*
 * Entity carrying only a string Numero besides its inherited members.
 */
namespace Dalrozo.Data.Models.Budget;

public class Nomenclature : Entity
{
    public string Numero { get; set; }
}
