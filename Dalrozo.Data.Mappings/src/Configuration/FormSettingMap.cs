using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Mappings.Configuration
{
    /// <summary>
    /// Mapping pour les paramètres par écran (Awa_Form_Setting).
    /// </summary>
    public class FormSettingMap : BaseEntityTypeConfiguration<FormSetting>
    {
        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="FormSettingMap"/>.
        /// </summary>
        public FormSettingMap() : base()
        {
            ToTable("AWA_FORM_SETTING");

            // Composite key of function, screen and setting; each value is stored once per
            // combination.
            HasKey(fs => new
            {
                fs.FunctionId,
                fs.FormId,
                fs.FormSettingId
            });

            Property(fs => fs.FunctionId).HasColumnName("FUNCTION_ID");
            Property(fs => fs.FormId).HasColumnName("FORM_ID");
            Property(fs => fs.FormSettingId).HasColumnName("FORM_SETTING_ID");
            // Short, guid and text values go in separate columns so one table holds settings of
            // any type.
            Property(fs => fs.ShortValue).HasColumnName("VALUE");
            Property(fs => fs.GuidValue).HasColumnName("GUID_VALUE");
            Property(fs => fs.StringValue).HasColumnName("TEXT_VALUE");
        }
    }
}
