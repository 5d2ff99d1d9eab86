/*
 * Checks that Encrypt output decrypts back under the same password, that a wrong password never
 * yields the original text, and that empty input fails.
 */
using Xunit;

public class EncrypterTests
{
	[Fact]
	public void RoundTripWithThePasswordAndNotWithAnother()
	{
		Encrypter encrypter = new Encrypter();
		string secret = encrypter.Encrypt( "player data", "right" );

		Assert.True( encrypter.TryDecrypt( secret, "right", out string text ) );
		Assert.Equal( "player data", text );
		bool opened = encrypter.TryDecrypt( secret, "wrong", out string other );
		Assert.False( opened && other == "player data" );
		Assert.False( encrypter.TryDecrypt( "", "right", out _ ) );
	}
}
