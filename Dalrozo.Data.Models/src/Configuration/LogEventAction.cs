namespace Dalrozo.Data.Models.Configuration
{
	/// <summary>
	/// The implicit values run from Select = 0 to ModificationEtatTransfertCommande = 8. Append
	/// only, so existing numbers keep their meaning.
	/// </summary>
	public enum LogEventAction
	{
		Select,
		Insert,
		Update,
		Delete,
		Batch,


        ArchivageHOMInventorie,
        DesarchivageHOMInventorie,
        ModificationEtatCommande,
		ModificationEtatTransfertCommande,

		/// <summary>
		/// Other names for the two order logging actions; the value is also the configuration row id.
		/// </summary>
		CHANGE_COMMANDE_ETAT = ModificationEtatCommande,
		CHANGE_COMMANDE_STATUT = ModificationEtatTransfertCommande,
		UpdateStatusCommande = ModificationEtatTransfertCommande
	}
}
