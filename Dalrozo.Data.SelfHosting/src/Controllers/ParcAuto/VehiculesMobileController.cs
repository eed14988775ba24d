/*
 * Mobile API for vehicles mapped to VehiculeMobile DTOs. It lists all vehicles or only utility
 * ones, eager-loaded, and their ids. Its update either archives the vehicle or copies the DTO onto
 * the stored one. Update and delete are enabled; creation is not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity.Spatial;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using AutoMapper;
using Dalrozo.Data.DTOs.ParcAuto;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.ParcAuto;
using Dalrozo.Data.Services.Patrimoine;

namespace Dalrozo.Data.SelfHosting.Controllers.ParcAuto
{
	[IgnoreNullValuesFilter]
	public class VehiculesMobileController : DalrozoDTOController<IVehiculesService, Vehicule, VehiculeMobile>
	{
		public VehiculesMobileController(IContext context, IVehiculesService service) : base (context, service)
		{}

		protected override bool CanPost => false;
		protected override bool CanPut => true;
		protected override bool CanDelete => true;

		[HttpGet]
		[ActionName("Utilitaires")]
		public IQueryable<VehiculeMobile> GetVehiculesUtilitaires()
			=> Project(Service.GetVehicules(utilitaire: true, eagerLoading: true));
		
		[HttpGet]
		[ActionName("UtilitairesIds")]
		public IEnumerable<int> GetVehiculesUtilitairesIds()
			=> Service.GetVehiculesIds(utilitaire: true);

		[HttpGet]
		[ActionName("VehiculesIds")]
		public IEnumerable<int> GetVehiculesIds()
			=> Service.GetVehiculesIds();

		/// <summary>
		/// Only delegates to the inherited walk over Queries(null), so behaviour is unchanged.
		/// </summary>
		public override IQueryable<KeyValuePair<string, ICollection<int>>> GetIdentifiers()
		{
			return base.GetIdentifiers();
		}

		[HttpGet]
		public IQueryable<VehiculeMobile> GetVehicules()
			=> Project(Service.GetVehicules(null, eagerLoading: true));

		[HttpPut]
		[ActionName("Default")]
		[License("Modifier")]
		public override HttpResponseMessage Put(VehiculeMobile dto)
		{
			if (false == CanPut)
				throw new NotImplementedException();

			var _context = Context;
			Vehicule patrimoine;

			// An archive request goes through the DTO's Archiver with today's date and the context
			// cast to IDbContext. A null result means no vehicle matched, which is raised as an
			// exception.
			if (dto.ArchiveMobile == true)
			{
				patrimoine = dto.Archiver<Vehicule>((IDbContext)_context, DateTime.Now.Date);
				if (patrimoine == null)
					throw new Exception(Strings.Archivage + " : " + Strings.AucunPatrimoineNeCorrespondACetIdentifiant);
			}
			else
			{
				var old = this.Service.GetById(dto.Id);
				// The stored TimeStamp is put back after mapping so the value in the DTO cannot
				// replace it.
				var stamp = old.TimeStamp;

				Mapper.Map(dto, old);

				old.TimeStamp = stamp;

				patrimoine = _context.Update(old);
				this.Service.OnUpdated(patrimoine);
			}

			// Both outcomes are logged with state Finish. Success replies 201 Created with a
			// Location header, built by CreatePostResponse from the saved entity.
			try
			{
				_context.SaveChanges();
				this.AddMobileLog(_context, patrimoine, EntityState.Finish, MobileLogStatus.Done, Service.UtilisateursService);

				return CreatePostResponse(Mapper.Map<VehiculeMobile>(patrimoine));
			}
			catch (Exception ex)
			{
				this.AddMobileLog(_context, patrimoine, EntityState.Finish, MobileLogStatus.Error, Service.UtilisateursService);
				throw ex;
			}
		}
	}
}
