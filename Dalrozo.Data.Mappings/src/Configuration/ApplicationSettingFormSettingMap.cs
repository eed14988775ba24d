using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Mappings.Configuration
{
    /// <summary>
    /// Mapping de la table qui lie un form setting et un application setting.
    /// </summary>
    public class ApplicationSettingFormSettingMap
        : BaseEntityTypeConfiguration<ApplicationSettingFormSetting>
    {
        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="ApplicationSettingFormSettingMap"/>
        /// </summary>
        public ApplicationSettingFormSettingMap()
            : base()
        {
            // Link table between an application setting and a per-screen setting.
            ToTable("AWA_APPLICATIONSETTING_FORMSETTING");

            // Composite key: one row per application setting and function, so the same setting
            // cannot be linked twice for one function.
            HasKey(e => new { e.ApplicationSettingId, e.FunctionId });

            Property(e => e.ApplicationSettingId).HasColumnName("APPLICATION_SETTING_ID");
            Property(e => e.FunctionId).HasColumnName("FUNCTION_ID");
            // FormSettingId and FormId are plain columns outside the key, so several rows may
            // point to the same per-screen setting.
            Property(e => e.FormSettingId).HasColumnName("FORM_SETTING_ID");
            Property(e => e.FormId).HasColumnName("FORM_ID");
            Property(e => e.FormSettingType).HasColumnName("FORM_SETTING_TYPE");
            Property(e => e.FieldSettingValueUnchecked).HasColumnName("VALUE_UNCHECKED");
            Property(e => e.InvertValue).HasColumnName("INVERT_VALUE");
        }
    }
}
