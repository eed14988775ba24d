/*
 * Abstract mobile DTO for a Tache, built on BonHeureMobile, where each concrete subclass fixes
 * TypeTache. The KnownType attributes name TacheBatimentMobile, TacheEspaceVertMobile and
 * TacheVoirieMobile, so a DataContract serializer can handle those subclasses wherever a
 * TacheMobile is declared.
 */
using Dalrozo.Data.Models.Interventions;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Models.References;

namespace Dalrozo.Data.DTOs.Interventions
{
	/// <summary>
	/// DTO Concord de Tache.
	/// </summary>
	[AutoMapper(typeof(Tache))]
	[KnownType(typeof(Batiment.TacheBatimentMobile))]
	[KnownType(typeof(EspaceVert.TacheEspaceVertMobile))]
	[KnownType(typeof(Voirie.TacheVoirieMobile))]
	public abstract class TacheMobile : BonHeureMobile
    {
        /// <summary>
        /// This property has only a getter, so the task type comes from the subclass and cannot be
        /// set by a client.
        /// </summary>
        public abstract TypeTache TypeTache { get; }

        public int? ServiceExecutantId { get; set; }
        public Tiers ServiceExecutant { get; set; }

        public int? TypeActiviteId { get; set; }
        public virtual TypeActivite TypeActivite { get; set; }

        public int? NatureActiviteId { get; set; }
        public virtual NatureActivite NatureActivite { get; set; }

        public string Objet { get; set; }
        public string Observations { get; set; }
        public DateTime Date { get; set; }
        public ICollection<InterventionPatrimoineMobile> Equipements { get; set; }
    }
}
