/*
 * Stores BonDeTravaux entities in the Bon_de_travaux table through the Entity Framework fluent
 * API, with all of the work done in the constructor. The constructor names the table and sets the
 * CodeSequence and CodeNumerotation values held by the base configuration. It then gives each
 * property its column name, length and nullability rules, and links the work order to other
 * entities. Required links, the executing party and the intervention, make their foreign-key
 * columns non-nullable, while optional ones leave them nullable. Child collections point back
 * through their own BonDeTravauxId columns, and attachments go through a separate join table.
 */
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Interventions;

namespace Dalrozo.Data.Mappings.Interventions
{
    public class BonDeTravauxMap : DalrozoEntityTypeConfiguration<BonDeTravaux>
    {
        public BonDeTravauxMap()
        {
            ToTable(("Bon_de_travaux"));
            // This entity sets both CodeSequence and CodeNumerotation, whereas DiversFourniture
            // and Signature set only CodeSequence.
            CodeSequence = CodeSequence.BonDeTravaux;
            CodeNumerotation = CodeNumerotation.BonDeTravaux;
            // Id is the key by Entity Framework's naming convention, so only its column name
            // changes here.
            Property(bt => bt.Id)
                .HasColumnName("code_bon_de_travaux");
            // Numero is capped at 20 characters and required, so Entity Framework validation
            // rejects a save where it is null or longer.
            Property(bt => bt.Numero)
                .HasColumnName("numero_de_bon_de_travaux")
                .HasMaxLength(20)
                .IsRequired();
            Property(bt => bt.ServiceExecutantId)
                .HasColumnName("code_tiers_executant")
                .IsRequired();
            // The scalar key and the navigation are mapped separately: Property names the column,
            // and HasRequired ties ServiceExecutant to that same column. WithMany() with no
            // argument gives the executing party no collection of work orders.
            HasRequired(bt => bt.ServiceExecutant)
                .WithMany()
                .HasForeignKey(bt => bt.ServiceExecutantId);
            Property(bt => bt.InterventionId)
                .HasColumnName("code_intervention")
                .IsRequired();
            HasRequired(bt => bt.Intervention)
                .WithMany()
                .HasForeignKey(bt => bt.InterventionId);
            Property(bt => bt.TypeActiviteId)
                .HasColumnName("code_type_activite");
            // HasOptional leaves code_type_activite nullable, so a work order may have no activity
            // type.
            HasOptional(bt => bt.TypeActivite)
                .WithMany()
                .HasForeignKey(bt => bt.TypeActiviteId);
            Property(bt => bt.MaitreDOeuvreId)
                .HasColumnName("code_tiers_agent");
            Property(bt => bt.TempsEstime)
                .HasColumnName("temps_estime")
                .IsRequired();
            // The location and nature texts allow 50 characters, while the description and
            // observations below allow 4000.
            Property(bt => bt.LocalisationDesTravaux)
                .HasColumnName("localisation_des_travaux")
                .HasMaxLength(50);
            Property(bt => bt.NatureDesTravaux)
                .HasColumnName("nature_des_travaux")
                .HasMaxLength(50);
            Property(bt => bt.DescriptionDesTravaux)
                .HasColumnName("description_des_travaux")
                .HasMaxLength(4000);
            Property(bt => bt.Observations)
                .HasColumnName("observations")
                .HasMaxLength(4000);
            // On these value columns IsRequired means NOT NULL. A non-nullable CLR type is already
            // required by convention, so the call only changes anything when the property type is
            // nullable.
            Property(bt => bt.EtatTravaux)
                .HasColumnName("code_etat_travaux")
                .IsRequired();
            Property(bt => bt.DateDuBon)
                .HasColumnName("date_bon")
                .IsRequired();
            Property(bt => bt.DateProgrammee)
                .HasColumnName("date_programmee");
            Property(bt => bt.DateProgrammeeFin)
                .HasColumnName("date_programmee_fin");
            Property(bt => bt.DateDebutTravaux)
                .HasColumnName("date_de_debut");
            Property(bt => bt.DateFinTravaux)
                .HasColumnName("date_de_fin");
            Property(bt => bt.AvancementDesTravaux)
                .HasColumnName("avancement_des_travaux")
                .IsRequired();
            Property(bt => bt.Reprogramme)
                .HasColumnName("freprogrammee")
                .IsRequired();
            Property(bt => bt.TypeProgrammation)
                .HasColumnName("code_programmation")
                .IsRequired();
            Property(bt => bt.MontantFournitures)
                .HasColumnName("montant_fournitures")
                .IsRequired();
            Property(bt => bt.MontantMainDOeuvre)
                .HasColumnName("montant_main_d_oeuvre")
                .IsRequired();
            Property(bt => bt.MontantHeuresVehicule)
                .HasColumnName("montant_heure_vehicule")
                .IsRequired();
            Property(bt => bt.NombreDHeures)
                .HasColumnName("nombre_d_heures")
                .IsRequired();
            Property(bt => bt.Facture)
                .HasColumnName("facture")
                .IsRequired();
            Property(bt => bt.Facturable)
                .HasColumnName("facturable")
                .IsRequired();
            Property(bt => bt.Ordre)
                .HasColumnName("ordre")
                .IsRequired();
            // IsOptional keeps code_priorite nullable, which the HasOptional relationship below
            // needs.
            Property(bt => bt.PrioriteId)
                .HasColumnName("code_priorite")
                .IsOptional();
            HasOptional(bt => bt.Priorite)
               .WithMany()
               .HasForeignKey(i => i.PrioriteId);
            Property(bt => bt.QteUniteTravaux)
                .HasColumnName("qte_unite_travaux")
                .IsOptional();
            // HeuresAgent and DiversFournitures are bound to a back-reference navigation.
            // HeuresVehicule and BonsDeSortie use WithOptional() with no argument, so those child
            // types carry only BonDeTravauxId and have no navigation back. With WithOptional,
            // child rows may exist with a null BonDeTravauxId.
            HasMany(bt => bt.HeuresAgent)
                .WithOptional(ha => ha.BonDeTravaux)
                .HasForeignKey(ha => ha.BonDeTravauxId);
            HasMany(bt => bt.HeuresVehicule)
                .WithOptional()
                .HasForeignKey(hv => hv.BonDeTravauxId);
            HasMany(bt => bt.DiversFournitures)
                .WithOptional(df => df.BonDeTravaux)
                .HasForeignKey(df => df.BonDeTravauxId);
            HasMany(bt => bt.BonsDeSortie)
                .WithOptional()
                .HasForeignKey(bs => bs.BonDeTravauxId);
            // Attachments are many-to-many through Bon_de_travaux_PieceJointe, where MapLeftKey
            // names the column pointing at this work order and MapRightKey the column pointing at
            // the attachment. WithMany() gives attachments no list of work orders.
            HasMany(bt => bt.PiecesJointes)
                .WithMany()
                .Map(m =>
                {
                    m.MapLeftKey("code_bon_de_travaux");
                    m.MapRightKey("code_pj");
                    m.ToTable("Bon_de_travaux_PieceJointe");
                });
        }
    }
}
