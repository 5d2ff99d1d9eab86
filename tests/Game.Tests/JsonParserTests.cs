/*
 * Tests JsonParser in both directions. A "Type" field picks the concrete class of list items, and
 * dictionaries read from Key/Value pair arrays or plain objects. Bad values or broken text fall
 * back to defaults or null rather than throwing.
 */
using System.Collections.Generic;
using System.Globalization;
using Xunit;

public class JsonParserTests
{
	[Fact]
	public void ResponseListItemsTakeTheClassTheirTypeNames()
	{
		// Each response names its class in Type, so the responses list holds those subclasses with
		// their own fields.
		string json = "{\"userSaveVersion\":3,\"responses\":[" +
			"{\"Type\":\"VerifyProductResponse\",\"success\":true,\"provisioned\":true,\"serverCurrentTime\":12.5}," +
			"{\"Type\":\"GetTransferTokenResponse\",\"success\":false}]}";

		RequestBatchResponse batch = JsonParser.ConvertJsonToObject<RequestBatchResponse>( json );

		Assert.Equal( 3, batch.userSaveVersion );
		VerifyProductResponse verify = Assert.IsType<VerifyProductResponse>( batch.responses[0] );
		Assert.True( verify.provisioned );
		Assert.Equal( 12.5, verify.serverCurrentTime );
		Assert.IsType<GetTransferTokenResponse>( batch.responses[1] );
		Assert.False( batch.responses[1].success );
	}

	[Fact]
	public void DictionaryReadFromKeyValuePairsAndFromAnObject()
	{
		// The pair form also turns the string "7" into the int 7.
		var fromPairs = JsonParser.ConvertJsonToObject<Dictionary<string, int>>( "[{\"Key\":\"Coins\",\"Value\":5},{\"Key\":\"Energy\",\"Value\":\"7\"}]" );
		var fromObject = JsonParser.ConvertJsonToObject<Dictionary<string, int>>( "{\"Coins\":5}" );

		Assert.Equal( 5, fromPairs["Coins"] );
		Assert.Equal( 7, fromPairs["Energy"] );
		Assert.Equal( 5, fromObject["Coins"] );
	}

	[Fact]
	public void CommandsGoOutWithTheirTypeAndComeBack()
	{
		var commands = new List<RequestCommand> { new SyncCurrentHeroCommand { hero = "Knight" } };

		string json = JsonParser.ConvertObjectToJson( commands );
		var back = JsonParser.ConvertJsonToObject<List<RequestCommand>>( json );

		Assert.Contains( "\"Type\":\"SyncCurrentHeroCommand\"", json );
		Assert.Equal( "Knight", Assert.IsType<SyncCurrentHeroCommand>( back[0] ).hero );
	}

	[Fact]
	public void BadValuesFallBackToDefaults()
	{
		// An object where a bool belongs gives false, and an empty string where a number belongs
		// gives 0. Text that does not parse gives null.
		RequestResponse response = JsonParser.ConvertJsonToObject<RequestResponse>( "{\"success\":{\"a\":1},\"serverCurrentTime\":\"\"}" );
		RequestResponse broken = JsonParser.ConvertJsonToObject<RequestResponse>( "{not json" );

		Assert.False( response.success );
		Assert.Equal( 0, response.serverCurrentTime );
		Assert.Null( broken );
	}

	[Fact]
	public void ArraysAreFilledLikeLists()
	{
		int[] numbers = JsonParser.ConvertJsonToObject<int[]>( "[1,2,3]" );

		Assert.Equal( new[] { 1, 2, 3 }, numbers );
	}

	[Fact]
	public void NumbersInTextReadTheSameWhereverTheDeviceIs()
	{
		CultureInfo before = CultureInfo.CurrentCulture;
		// Under this culture "1.5" would not read as 1.5, so getting 1.5 shows the parser ignores
		// the current culture.
		CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma;
		try
		{
			RequestResponse response = JsonParser.ConvertJsonToObject<RequestResponse>( "{\"serverCurrentTime\":\"1.5\"}" );

			Assert.Equal( 1.5, response.serverCurrentTime );
		}
		finally
		{
			// Restored in finally so that a failed assert leaves no comma culture for later tests
			// on this thread.
			CultureInfo.CurrentCulture = before;
		}
	}
}
