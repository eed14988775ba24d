/*
 * Turns mobile characteristic-value items into reading DTOs from the database, for equipment and
 * for declarative elements. Each method matches the input Ids against a link table, then follows
 * the link to ValeurCaracteristiqueReleve and copies its value fields into the DTO. Both methods
 * read the sets untracked and build the full result before returning.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using log4net;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ResourceData = Dalrozo.Data.Services.Properties.Resources;

namespace Dalrozo.Data.Services.Commun
{
	public class ValeurCaracteristiqueReleveService : Service<ValeurCaracteristiqueReleve>, IValeurCaracteristiqueReleveService
	{
		public ValeurCaracteristiqueReleveService(IDbContext dbContext) : base(dbContext)
		{
		}

		public EquipementValeurCaracteristiqueReleveDalrozoDb[] GetFromEQVC(EquipementValeurCaracteristiqueMobile[] listEQVC)
		{
			Context.Initialize(false);
			// The input is an array, so Enumerable.Join runs in memory and both untracked sets are
			// read in full rather than filtered in SQL. An item with two links yields two DTOs,
			// and an item with none yields nothing.
			return listEQVC
				.Join(Set<EquipementReleveCaracteristique>().AsNoTracking(), eqvc => eqvc.Id, eqrc => eqrc.EquipementValeurCaracteristiqueId, (eqvc, eqrc) => new { eqvc, eqrc })
				.Join(Set<ValeurCaracteristiqueReleve>().AsNoTracking(), a => a.eqrc.ValeurCaracteristiqueReleveId, vcrs => vcrs.Id, (a, vcrs) => new EquipementValeurCaracteristiqueReleveDalrozoDb
				{
					Id = vcrs.Id,
					TimeStamp = vcrs.TimeStamp,
					DateReleve = vcrs.DateReleve,
					ValeurNumerique = vcrs.ValeurNumerique,
					ValeurTexte = vcrs.ValeurTexte,
					ValeurDate = vcrs.ValeurDate,
					CaracteristiqueListeId = vcrs.CaracteristiqueListeId,
					EquipementValeurCaracteristiqueId = a.eqrc.EquipementValeurCaracteristiqueId,
				})
				.ToArray();
		}

		/// <summary>
		/// Uses the same matching as GetFromEQVC, through ElementDeclaratifReleveCaracteristique,
		/// and returns a list. The DTO's ElementValeurCaracteristiqueId comes from the link row and
		/// equals the input Id.
		/// </summary>
		public List<ElementValeurCaracteristiqueReleveDalrozoDb> GetFromEDVC(List<ElementValeurCaracteristiqueMobile> listEDVC)
		{
			Context.Initialize(false);
			return listEDVC
				.Join(Set<ElementDeclaratifReleveCaracteristique>().AsNoTracking(), edvc => edvc.Id, edrc => edrc.ElementValeurCaracteristiqueId, (edvc, edrc) => new { edvc, edrc })
				.Join(Set<ValeurCaracteristiqueReleve>().AsNoTracking(), a => a.edrc.ValeurCaracteristiqueReleveId, vcrs => vcrs.Id, (a, vcrs) => new ElementValeurCaracteristiqueReleveDalrozoDb
				{
					Id = vcrs.Id,
					TimeStamp = vcrs.TimeStamp,
					DateReleve = vcrs.DateReleve,
					ValeurNumerique = vcrs.ValeurNumerique,
					ValeurTexte = vcrs.ValeurTexte,
					ValeurDate = vcrs.ValeurDate,
					CaracteristiqueListeId = vcrs.CaracteristiqueListeId,
					ElementValeurCaracteristiqueId = a.edrc.ElementValeurCaracteristiqueId,
				})
				.ToList();
		}
	}
}
