using System;
using System.Linq;
using Dalrozo.Data.DTOs.Patrimoine;

namespace Dalrozo.Data.SelfHosting.Controllers
{
	/// <summary>
	/// Archiving asked by a mobile device (ArchiveMobile set on the DTO).
	/// </summary>
	public static class PatrimoineMobileExtensions
	{
		/// <summary>
		/// Archives the stored patrimoine of the DTO's Id: flags it archived with the date as exit
		/// date and marks it modified in the context; the caller saves. Null when no patrimoine
		/// has that Id.
		/// </summary>
		public static T Archiver<T>(this PatrimoineMobile dto, IDbContext context, DateTime date) where T : Models.Patrimoine.Patrimoine
		{
			var patrimoine = context.Set<T>().SingleOrDefault(x => x.Id == dto.Id);

			if (null == patrimoine)
				return null;

			patrimoine.Archivage = true;
			patrimoine.DateSortie = date;

			return context.Update(patrimoine);
		}

		public static Models.Patrimoine.Batiment Archiver(this BatimentMobile dto, IContext context, DateTime date)
			=> dto.Archiver<Models.Patrimoine.Batiment>((IDbContext)context, date);

		public static Models.Patrimoine.EspaceVert Archiver(this EspaceVertMobile dto, IContext context, DateTime date)
			=> dto.Archiver<Models.Patrimoine.EspaceVert>((IDbContext)context, date);

		public static Models.Patrimoine.Voirie Archiver(this VoirieMobile dto, IContext context, DateTime date)
			=> dto.Archiver<Models.Patrimoine.Voirie>((IDbContext)context, date);
	}
}
