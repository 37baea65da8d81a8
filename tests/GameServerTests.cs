/*
 * Three tests run the whole program in a GameRun, call GameServerManager and wait frame by frame,
 * up to a given limit, for the login, save or load answer to change GameData. The fourth test
 * needs no run: it encodes a text with GetHash and decodes it back, intact and damaged.
 */
using System.Text;
using UnityEngine;
using Xunit;

// The game server path (J1, J36): requests built with Mng_Encryption, answered by the stand-in server.
public class GameServerTests
{
	/// <summary>
	/// Starting from an empty save, UserID is still empty after two frames. The login answer fills
	/// the ID and the player's name. Reloading the PlayerPrefs GameData text then shows both values
	/// were written to the local save.
	/// </summary>
	[Fact]
	public void CheckServerFromAnEmptySaveCreatesTheUserAndSavesIt()
	{
		using (GameRun run = new GameRun())
		{
			run.Start();
			run.Frames(2);
			Assert.Equal(string.Empty, GameData.user.UserID.get());

			GameServerManager.Instance.CheckServer();
			GameRun.Check(run.RunUntil(() => GameData.user.UserID.get() != string.Empty, 300), "the login answer");
			string id = GameData.user.UserID.get();
			string name = GameData.user.PlayerNameOrigin.get();
			Assert.False(string.IsNullOrEmpty(id));
			Assert.False(string.IsNullOrEmpty(name));

			GameData.LoadGameData(PlayerPrefs.GetString("GameData"));
			Assert.Equal(id, GameData.user.UserID.get());
			Assert.Equal(name, GameData.user.PlayerNameOrigin.get());
		}
	}

	[Fact]
	public void AnUploadedSaveComesBackThroughLoadUserData()
	{
		using (GameRun run = new GameRun())
		{
			run.Start();
			run.Frames(2);
			GameServerManager.Instance.CheckServer();
			GameRun.Check(run.RunUntil(() => GameData.user.UserID.get() != string.Empty, 300), "the login answer");

			// Trace from a starting gold G: adding 12345 gives G+12345, which is saved and
			// uploaded; five frames let the upload go out.
			GameData.ModifyWallet(12345, 0);
			GameData.SaveGameData();
			GameServerManager.Instance.SaveData();
			run.Frames(5);

			// Taking 12000 gives G+345, saved locally only, so loading the uploaded save brings
			// back G+12345, which is the recorded gold plus 12000.
			GameData.ModifyWallet(-12000, 0);
			GameData.SaveGameData();
			int gold = GameData.user.Gold.get();
			GameServerManager.Instance.LoadData(GameData.user.UserID.get(), string.Empty, 0);
			GameRun.Check(run.RunUntil(() => GameData.user.Gold.get() != gold, 300), "the save loaded back");
			Assert.Equal(gold + 12000, GameData.user.Gold.get());
		}
	}

	[Fact]
	public void ALoadThatNeverReachesTheServerReleasesTheScreenAfterItsTries()
	{
		using (GameRun run = new GameRun())
		{
			run.Start();
			run.Frames(2);
			GameServerManager.Instance.CheckServer();
			GameRun.Check(run.RunUntil(() => GameData.user.UserID.get() != string.Empty, 300), "the login answer");

			// Nothing listens at the address now, so every try of the load fails.
			System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + GameRun.FreePort() + "/game");
			// LoadData shows the blocking screen at once; with every try failing, BlockCount only
			// returns to 0 once the tries run out, and the block is then hidden.
			GameServerManager.Instance.LoadData(GameData.user.UserID.get(), string.Empty, 0);
			Assert.True(GameServerManager.Instance.UI_Block.activeSelf);
			GameRun.Check(run.RunUntil(() => GameServerManager.Instance.BlockCount == 0, 3000), "the screen released");
			Assert.False(GameServerManager.Instance.UI_Block.activeSelf);
		}
	}

	[Fact]
	public void ADamagedSaveDecodesToError()
	{
		EngineLoop.Reset();
		// The data sits between firstkey and lastkey entries, and GetDecodeData gives back only
		// the data value.
		string text = Mng_Encryption.instance.GetHash(new PostDataSet[] { new PostDataSet("firstkey", "wb"), new PostDataSet("data", "{\"a\":1}"), new PostDataSet("lastkey", "sb") }, false);
		Assert.Equal("{\"a\":1}", Mng_Encryption.instance.GetDecodeData(text));

		StringBuilder damaged = new StringBuilder(text);
		// The middle character becomes 'B' if it was 'A' and 'A' otherwise, so the text always
		// changes; a damaged text and one that was never encoded both decode to "error".
		damaged[text.Length / 2] = damaged[text.Length / 2] == 'A' ? 'B' : 'A';
		Assert.Equal("error", Mng_Encryption.instance.GetDecodeData(damaged.ToString()));
		Assert.Equal("error", Mng_Encryption.instance.GetDecodeData("not a save"));
	}
}
