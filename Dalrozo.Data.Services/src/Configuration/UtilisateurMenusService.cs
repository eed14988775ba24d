/*
 * Computes the menu ids the connected user may see. With no licence record the result is empty.
 * Otherwise each MenuId value is checked against its module, which must be licensed and assigned
 * to the user, and then against hide settings stored per group and per user. A menu is shown when
 * at least one of the user's groups leaves it visible and the user has not hidden it. When every
 * group hides it, it is shown only if a user-level row explicitly leaves it visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Utils;

namespace Dalrozo.Data.Services.Configuration
{
    public class UtilisateurMenusService : ServiceBase<UtilisateurMenu>, IUtilisateurMenusService
    {
        public UtilisateurMenusService(IDbContext dbContext, IUtilisateursService utilisateursService, ILicence210Service licenceService)
            : base(dbContext)
        {
            UtilisateursService = utilisateursService;
            LicenceService = licenceService;
        }

        private IUtilisateursService UtilisateursService { get; set; }
        private ILicence210Service LicenceService { get; set; }

        public IQueryable<int> GetMenuIds()
        {
            var utilisateur = UtilisateursService.GetConnectedUser();
            // Sans enregistrement de licence, aucun module n'est sous licence : aucun menu.
            if (LicenceService.GetLicence210() == null)
                return new List<int>().AsQueryable();
            // modules auquel l'utilisateur a accès
            var userModuleIds = Set<UtilisateurModule>().Where(umodule => umodule.UtilisateurId == utilisateur.Id).Select(umodule => umodule.ModuleId);
            // menus à masquer au niveau des groupes dont appartient l'utilisateur
            var groupeMenuPreferences = Set<GroupeMenuMasque>().Where(gm => gm.Groupe.Utilisateurs.Any(u => (u.Id == utilisateur.Id) && gm.FunctionId == 0));
            // menus paramétrés au niveau de l'utilisateur
            var userMenuPreferences = Set().Where(um => um.UtilisateurId == utilisateur.Id && um.FunctionId == 0);

            var licenceService = LicenceService;

            var utilisateurMenuIds = new List<int>();
            foreach (MenuId menuId in Enum.GetValues(typeof(MenuId)))
            {
                // The module is the menu id rounded down to the nearest thousand: for menu 3025,
                // 3025 / 1000 * 1000 gives 3000.
                var moduleId = (ModuleId) ((int) menuId / 1000 * 1000);

                if (licenceService.GetLicenceCount(ModuleKeys.Instance[moduleId]) >= 1 && userModuleIds.Contains(moduleId))
                {
                    var utilisateurMenu = userMenuPreferences.FirstOrDefault(um => um.MenuId == (int) menuId);
                    var utilisateurAuthorizedMenu = true;

                    if (utilisateur.Groupes != null && utilisateur.Groupes.Count > 0) // avec groupe
                    {
                        // regarde si au moins un groupe ne masque pas ce menu pour cet utilisateur
                        foreach (var g in utilisateur.Groupes)
                        {
                            // Each group is searched for a hide row for this menu. The first group
                            // without one ends the loop with the menu authorised, so the flag
                            // stays false only when every group hides it.
                            var gmp = groupeMenuPreferences.FirstOrDefault(x => x.GroupeId == g.Id && x.MenuId == (int) menuId);
                            if (gmp == null)
                            {
                                utilisateurAuthorizedMenu = true;
                                break;
                            }
                            utilisateurAuthorizedMenu = false;
                        }
                        if (utilisateurAuthorizedMenu)
                        {
                            if (utilisateurMenu == null || !utilisateurMenu.Masque)
                            {
                                utilisateurMenuIds.Add((int) menuId);
                            }
                        }
                        else
                        {
                            // Here every group hides the menu, so only a user row with Masque
                            // false overrides them; with no user row the menu stays hidden.
                            if (utilisateurMenu != null && !utilisateurMenu.Masque)
                            {
                                utilisateurMenuIds.Add((int) menuId);
                            }
                        }
                    }
                    else // sans groupe
                    {
                        // Without groups, only a user row with Masque true hides the menu.
                        if (utilisateurMenu == null || !utilisateurMenu.Masque)
                        {
                            utilisateurMenuIds.Add((int) menuId);
                        }
                    }
                }
            }
            // The ids are held in a List, so any further LINQ on the returned IQueryable runs in
            // memory rather than in the database.
            return utilisateurMenuIds.AsQueryable();
        }
    }
}
