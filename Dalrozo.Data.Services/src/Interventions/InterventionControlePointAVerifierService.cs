/*
 * Stores the check points attached to intervention controls and turns them into DTOs for reads.
 * Adding a row first rejects a duplicate point and control pair, then runs the base hook, then
 * fills the asset id from the control's intervention. Updates fill the asset id the same way. On
 * PostgreSQL, queries are run at once and handed back as in-memory queryables.
 */
namespace Dalrozo.Data.Services.Interventions {
 using Dalrozo.Data.DTOs.Interventions;
 using Dalrozo.Data.Models.Interventions;
 using Dalrozo.Data.Models.Patrimoine;
 using System;
 using System.Collections.Generic;
 using System.Data.Entity;
 using System.Linq;
 using System.Linq.Expressions;

 public class InterventionControlePointAVerifierService : Service<InterventionControlePointAVerifier>, IInterventionControlePointAVerifierService {
  public InterventionControlePointAVerifierService(IDbContext dbContext) : base(dbContext) { }

  public override IQueryable<InterventionControlePointAVerifier> Queries(System.DateTime? upsizeTs) {
   if (Context.IsPostgre()) {
    var set = Set();
    // With no timestamp every row is loaded, so any later LINQ on the result runs in memory.
    if (!upsizeTs.HasValue) return set.ToList().AsQueryable();
    var type = typeof(InterventionControlePointAVerifier);
    var parameter = Expression.Parameter(type);
    var filtre = Expression.Lambda<Func<InterventionControlePointAVerifier, bool>>(
     GetExpression(new List<Type>(), null, type, parameter, Expression.Constant((object)upsizeTs.Value)),
     parameter);
    return set.Where(filtre).ToList().AsQueryable();
   }
   return base.Queries(upsizeTs);
  }

  public override void OnAdded(InterventionControlePointAVerifier entity) {
   // A second row for the same point and control throws before the base hook runs.
   if (Set().Where(icpv => icpv.PointAVerifierId == entity.PointAVerifierId && icpv.InterventionControleId == entity.InterventionControleId).FirstOrDefault() != null) {
    throw new DbConcurrencyException();
   }
   base.OnAdded(entity);
   UpdatePatrimoineId(entity);
  }

  public override void OnUpdated(InterventionControlePointAVerifier entity) {
   base.OnUpdated(entity);
   UpdatePatrimoineId(entity);
  }

  private void UpdatePatrimoineId(InterventionControlePointAVerifier entity) {
   // An id that is already set is kept; otherwise InterventionControle and its
   // InterventionPatrimoine must be non-null, or this line throws.
   if (!entity.PatrimoineId.HasValue) {
    entity.PatrimoineId = entity.InterventionControle.InterventionPatrimoine.PatrimoineId;
   }
  }

  public List<InterventionControlePointAVerifierDTO> GetInterventionControlePointsAVerifierForDalrozoDb(InterventionControleDalrozoDb[] listIc) {
   Context.Initialize(false);

   // Every row is read untracked into memory and then inner-joined on control id. Rows whose
   // control is not in listIc are dropped, and a control listed twice yields its points twice.
   return Set<InterventionControlePointAVerifier>().AsNoTracking().ToList().Join(listIc,
    ICPAVS => ICPAVS.InterventionControleId,
    ICS => ICS.Id,
    (ICPAVS, ICS) => new InterventionControlePointAVerifierDTO {
     Id = ICPAVS.Id,
     TimeStamp = ICPAVS.TimeStamp,
     InterventionControleId = ICPAVS.InterventionControleId,
     PointAVerifierId = ICPAVS.PointAVerifierId,
     EtatId = ICPAVS.EtatId,
     Commentaires = ICPAVS.Commentaires
    }).ToList();
  }
 }
}
