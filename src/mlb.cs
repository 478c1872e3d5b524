namespace WLMMigrator
{
	internal static class mlb
	{
		public const string cStrFolderSlash = "\\";
		public const string cConstValid = "Valid";
		public const string cConstContacts = "Contacts";
		public const string cConstProcessingWait = " - loading, please wait...";
		public const string cConstMigrationLogName = "explorer.exe";
		public const string cStrExchangeLogParser = "notepad.exe";
		public const string cStrMigrationInProgress = "A migration is in progress. Stop it before you close WLM Migrator.";
		public const string cConstDoYouWantToKeepOrDeleteWlMigrator = "WLM Migrator will close. Do you want to delete its working folder too?";
		public const string cStrCheckSecurityToken = "Do you want the security token checked before the migration?";
	}
}
