/*
 * Checks how the client and server communication handlers load a remoting XML configuration given
 * by a relative file name. Each test writes Config, or a cut-off copy of it, into the folder of
 * the library's assembly under a file name of its own, so no two tests share a file. It then calls
 * SetConfigFile on a new handler and checks what that handler read.
 */
using System;
using System.IO;
using BELMEDOR.CommHandler;
using Xunit;

public class CommHandlerConfigTests
{
	/// <summary>
	/// One complete document: a single object entry, a semicolon-separated MRU list, and server
	/// security settings with only typeFilterLevel filled in.
	/// </summary>
	const string Config =
		"<configuration><remoting>" +
		"<communication><serverName>localhost</serverName><serverPortNumber>18085</serverPortNumber>" +
		"<clientPortNumber>0</clientPortNumber><formatter>binary</formatter><protocol>tcp</protocol></communication>" +
		"<objects><object><assemblyName>LORRITOR.Sitekeeper.SKAPI</assemblyName>" +
		"<typeName>LORRITOR.Sitekeeper.SKAPI.SKSession</typeName><typeUri>SKSession</typeUri>" +
		"<activationMode>CLIENT_ACTIVATED</activationMode></object></objects>" +
		"<mruServer>alpha;beta</mruServer>" +
		"<serverSecuritySettings><typeFilterLevel>Full</typeFilterLevel><sinkProviderType></sinkProviderType>" +
		"<securityPackage></securityPackage><authenticationLevel></authenticationLevel>" +
		"<authenticationPeriod></authenticationPeriod><oldAgeCheckPeriod></oldAgeCheckPeriod></serverSecuritySettings>" +
		"</remoting></configuration>";

	/// <summary>
	/// Overwrites any earlier file of that name and returns the full path, which the client test
	/// compares with ConfigurationFile.
	/// </summary>
	static string WriteBesideLibrary(string name, string text)
	{
		string path = Path.Combine(Path.GetDirectoryName(typeof(CommHandler).Assembly.Location), name);
		File.WriteAllText(path, text);
		return path;
	}

	// A relative name is read beside the library; the client takes server, MRU list and objects.
	[Fact]
	public void ClientReadsConfigBesideLibraryAndSavesMruServers()
	{
		string path = WriteBesideLibrary("Client Test Address", Config);
		CommHandlerClient client = new CommHandlerClient();
		client.SetConfigFile("Client Test Address");

		Assert.Equal(path, client.ConfigurationFile);
		Assert.Equal("localhost", client.ServerName);
		Assert.Equal(CHANNEL_PROTOCOL.TCP, client.PROTOCOL);
		// The MRU server read back is the first item of the semicolon list.
		Assert.Equal("alpha", client.MRUServer);

		client.SetMRUServer("gamma");
		client.Stop();
		// The new name goes to the front and the old entries keep their order; the file is read
		// only after Stop.
		Assert.Contains("<mruServer>gamma;alpha;beta</mruServer>", File.ReadAllText(path));
	}

	[Fact]
	public void ServerReadsSecuritySettings()
	{
		WriteBesideLibrary("Server Test Address", Config);
		CommHandlerServer server = new CommHandlerServer();
		server.SetConfigFile("Server Test Address");
		Assert.Equal("Full", server.ServerSecuritytypeFilterLevel);
	}

	[Fact]
	public void BrokenConfigIsReported()
	{
		WriteBesideLibrary("Broken Test Address", "<configuration><remoting>");
		// Assert.Throws matches the exact type, so a subclass of Exception would fail this test.
		Exception e = Assert.Throws<Exception>(delegate { new CommHandlerServer().SetConfigFile("Broken Test Address"); });
		Assert.Equal("Error: Error in reading configuration file.", e.Message);
	}
}
