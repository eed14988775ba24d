/*
 * Configures how the Requete entity is stored in MC14_Requete: each property is renamed to its
 * snake-case column, most are marked required, and text fields get length caps. Four required
 * relationships tie a request to its collectivity tiers, periodicity, source and theme. Source and
 * Thematique are the lookup tables configured in SourceMap and ThematiqueMap. Every relationship
 * uses WithMany() with no collection, so those entities cannot navigate back to their requests.
 */
using Dalrozo.Data.Models.OpenData;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.OpenData
{
    public class RequeteMap : DalrozoEntityTypeConfiguration<Requete>
    {
        public RequeteMap()
        {
            ToTable("MC14_Requete");
            Property(i => i.Id)
               .HasColumnName("code_rqt")
               .IsRequired();

            // IdCollectivite carries the required Tiers link below, so a request is expected to
            // point at an existing collectivity tiers.
            Property(i => i.IdCollectivite)
                .HasColumnName("code_tiers_collectivite")
                .IsRequired();

            HasRequired(i => i.Tiers)
                .WithMany()
                .HasForeignKey(i => i.IdCollectivite);

            // The length caps set the column sizes the model expects; for example, identifiant
            // holds at most 50 characters and producteur_siret, further down, at most 14.
            Property(i => i.identifiant)
                .HasColumnName("identifiant")
                .IsRequired()
                .HasMaxLength(50);

            Property(i => i.couverture_spaciale)
              .HasColumnName("couverture_spaciale")
              .IsRequired()
              .HasMaxLength(140);

            // Only the start of temporal coverage is left unrequired; the end value couv_temp_fin
            // further down is marked required.
            Property(i => i.couverture_temporelle_debut)
              .HasColumnName("couverture_temporelle_debut");

            Property(i => i.date_premiere_publication)
              .HasColumnName("date_premiere_publication")
              .IsRequired();

            Property(i => i.description)
              .HasColumnName("description")
              .IsRequired()
              .HasMaxLength(4000);

            Property(i => i.format_sortie)
              .HasColumnName("format_sortie")
              .IsRequired()
              .HasMaxLength(50);

            // IDlicence is stored as code_licence but has no navigation configured, unlike
            // periodicity, source and theme below.
            Property(i => i.IDlicence)
                .HasColumnName("code_licence")
                .IsRequired();

            Property(i => i.Idperiodicite)
              .HasColumnName("code_periodicite")
              .IsRequired();

            HasRequired(i => i.Periodicite)
                .WithMany()
                .HasForeignKey(i => i.Idperiodicite);

            Property(i => i.Idsource)
              .HasColumnName("code_src")
              .IsRequired();

            // Source and Thematique are lookup rows holding just an id and a label of at most 100
            // characters.
            HasRequired(i => i.Source)
                .WithMany()
                .HasForeignKey(i => i.Idsource);

            Property(i => i.IdTheme)
              .HasColumnName("code_theme")
              .IsRequired();

            HasRequired(i => i.Thematique)
                .WithMany()
                .HasForeignKey(i => i.IdTheme);

            // mot_cles, and titre below, are required but carry no length cap, unlike the other
            // text columns.
            Property(i => i.mot_cles)
              .HasColumnName("mot_cles")
              .IsRequired();

            Property(i => i.producteur)
              .HasColumnName("producteur")
              .IsRequired()
              .HasMaxLength(140);

            Property(i => i.titre)
              .HasColumnName("titre")
              .IsRequired();

            Property(i => i.url)
              .HasColumnName("url")
              .IsRequired()
              .HasMaxLength(200);

            Property(i => i.fichier_export)
              .HasColumnName("fichier_export")
              .IsRequired()
              .HasMaxLength(100);

            Property(i => i.requete_export)
              .HasColumnName("requete_export")
              .IsRequired()
              .HasMaxLength(100);

            Property(i => i.chemin_export)
              .HasColumnName("chemin_export")
              .IsRequired()
              .HasMaxLength(100);

            Property(i => i.heure_export)
              .HasColumnName("heure_export")
              .IsRequired();

            // repertoire_log, like mails_erreur below, is not marked required, so a request may
            // leave it empty.
            Property(i => i.repertoire_log)
              .HasColumnName("repertoire_log")
              .HasMaxLength(100);

            // The f-prefixed flags fGenerer_fpj, fEnvoyerErreurParMail, fSansEntete and
            // fmaj_auto_date_fin are all mapped as required columns.
            Property(i => i.fGenerer_fpj)
              .HasColumnName("fGenerer_fpj")
              .IsRequired();

            Property(i => i.fEnvoyerErreurParMail)
              .HasColumnName("fEnvoyerErreurParMail")
              .IsRequired();

            Property(i => i.mails_erreur)
              .HasColumnName("mails_erreur")
              .HasMaxLength(255);
              
            Property(i => i.fSansEntete)
              .HasColumnName("fSansEntete")
              .IsRequired();

            Property(i => i.producteur_siret)
              .HasColumnName("producteur_siret")
              .IsRequired()
              .HasMaxLength(14);

            Property(i => i.couv_spat_maille)
              .HasColumnName("couv_spat_maille")
              .IsRequired();

            Property(i => i.freq_maj)
              .HasColumnName("freq_maj")
              .IsRequired();

            Property(i => i.nombre_ressources)
              .HasColumnName("nombre_ressources")
              .IsRequired();


            Property(i => i.couv_temp_fin)
              .HasColumnName("couv_temp_fin")
              .IsRequired();

            Property(i => i.fmaj_auto_date_fin)
              .HasColumnName("fmaj_auto_date_fin")
              .IsRequired();

            Property(i => i.date_maj)
              .HasColumnName("date_maj")
              .IsRequired();

          
        }
    }
}
