using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Microsoft.AspNet.OData;
using Microsoft.OData.Edm;
using System.Linq;
using System.Reflection;

namespace Dalrozo.Data.SelfHosting
{
    public partial class DalrozoSelfHostConfiguration
    {
        /// <summary>
        /// Reporte sur le modèle OData les libellés [Odata("...")] des propriétés des DTOs : chacun
        /// devient une annotation Core.Description de la propriété, lue dans $metadata. Les clés
        /// et les noms des ensembles sont ceux que pose GetBuilder, rien d'autre n'est changé.
        /// </summary>
        private void setAttributeOdata(IEdmModel model)
        {
            EdmModel edmModel = model as EdmModel;
            if (edmModel == null)
                return;

            foreach (IEdmStructuredType edmType in model.SchemaElements.OfType<IEdmStructuredType>())
            {
                ClrTypeAnnotation clrType = model.GetAnnotationValue<ClrTypeAnnotation>(edmType);
                if (clrType == null)
                    continue;

                foreach (IEdmProperty edmProperty in edmType.DeclaredProperties)
                {
                    // A property renamed in the model keeps its CLR property in an annotation.
                    // A property hidden with "new" is looked up on the type that declares it first.
                    PropertyInfo property = model.GetAnnotationValue<ClrPropertyInfoAnnotation>(edmProperty)?.ClrPropertyInfo
                        ?? clrType.ClrType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                            .Where(p => p.Name == edmProperty.Name)
                            .OrderBy(p => p.DeclaringType == clrType.ClrType ? 0 : 1)
                            .FirstOrDefault();
                    OdataAttribute attribute = property?.GetCustomAttribute<OdataAttribute>(true);
                    if (attribute != null && !string.IsNullOrEmpty(attribute.DisplayName))
                        edmModel.SetDescriptionAnnotation(edmProperty, attribute.DisplayName);
                }
            }
        }
    }
}
