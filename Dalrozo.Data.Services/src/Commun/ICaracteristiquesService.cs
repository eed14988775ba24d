/*
 * Declares queries over Caracteristique: patrimoine characteristics with an optional upsize
 * timestamp, a count for a given timestamp, and a search taking nullable parent, model and
 * category ids plus a label.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Utils;

namespace Dalrozo.Data.Services.Commun
{
    /// <summary>Services Caractéristique</summary>
    public interface ICaracteristiquesService : IService<Caracteristique>
    {
        IQueryable<Caracteristique> GetPatrimoineCaracteristiques(DateTime? upsizeTs = null);
        int GetCount(DateTime? upsizeTs);
        IQueryable<Caracteristique> GetByCriteres( int? caracteristiquePereId, int? modeleCaracteristiqueId, int? categorieId, string libelle);
    }
}
