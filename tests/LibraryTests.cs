/*
 * Checks library calls directly, with no Session: the MD5 helper, the status check for Google Play
 * responses, and the static JSON fields that keep their values across a whole process.
 */
using GooglePlayGames.BasicApi;
using Xunit;

// The library calls: hashing, Google Play status, the process-wide JSON store.
public class LibraryTests
{
	[Fact]
	public void Md5HashIsLowercaseHex()
	{
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", CryptoLib.Encryptor.MD5Hash("abc"));
		// The expected result treats é like ?, so both inputs give the same hash.
		Assert.Equal(CryptoLib.Encryptor.MD5Hash("?"), CryptoLib.Encryptor.MD5Hash("é"));
	}

	[Fact]
	public void OnlyPositiveStatusesSucceed() =>
		Assert.False(CommonTypesUtil.StatusIsSuccess((ResponseStatus)0));

	[Fact]
	public void GlobalDatabaseKeepsBothTexts()
	{
		GlobalDatabase.PlayerJson = "{\"player\":1}";
		GlobalDatabase.LevelJson = "{\"level\":2}";
		Assert.Equal("{\"player\":1}", GlobalDatabase.PlayerJson);
		Assert.Equal("{\"level\":2}", GlobalDatabase.LevelJson);
	}
}
