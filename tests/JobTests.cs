/*
 * Drives the game through Program.Run commands, the same ones the console host reads, and checks
 * the game scripts' state after each step. Engine lists, Input, Time and the Photon local player
 * are static and shared, so tests run one at a time. Each test starts with Program.Start, whose
 * queued load clears the previous test's root objects. Choose and Enter bring a test to a made
 * selection or to a spawned player.
 */
using System;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests {
    static void Run(params string[] lines) { foreach (var line in lines) Program.Run(line); }

    /// <summary>
    /// Zeroes the axis first, since otherwise the previous test's axis value persists. It then
    /// picks Mage, the second class button, and Human, the first race button.
    /// </summary>
    static void Choose(params string[] more) {
        Program.Start();
        Run("axis 0 0", "click ClassSelect classSelect classSetOnClickButton 1", "click RaceSelect classSelect classSetOnClickButton 0");
        Run(more);
    }

    /// <summary>
    /// Types a name, starts the game and runs six frames to cover the queued connection callbacks
    /// and the scene load. It then returns the player through the game scripts' static instance.
    /// </summary>
    static playerSetup Enter() {
        Choose("type NameField Hero", "click RoomManager roomManager StartGame", "wait 6");
        return playerSetup.instance;
    }

    static int Hp(playerSetup p) => p.GetComponent<health>().currenthp;

    static string Text(Transform t) => t.GetComponent<TMP_Text>().text;

    [Fact]
    public void ClassAndRaceButtonsPickAndHighlight() {
        Choose();
        Assert.Equal(("Mage", "Human"), (roomManager.instance._className, roomManager.instance._raceName));
        // A green of 1 on the chosen Mage button and 0.3 on Warrior shows the highlight.
        Assert.Equal((1, 0.3f), (GameObject.Find("Mage").GetComponent<Image>().color.g, GameObject.Find("Warrior").GetComponent<Image>().color.g));
    }

    [Fact]
    public void InfoBoardsShowTheEntryAndHide() {
        Program.Start();
        Run("click ClassSelect onMouseOver ShowClassBoard 1", "click RaceSelect onMouseOver ShowRaceBoard 0");
        var info = GameObject.Find("ClassSelect").GetComponent<onMouseOver>();
        var race = GameObject.Find("RaceBoard").transform;
        Assert.Equal(info.contents[1], Text(GameObject.Find("ClassBoard").transform.Find("content")));
        Assert.Same(GameObject.Find("RaceSelect").GetComponent<onMouseOver>().sprites[0], race.Find("icon").GetComponent<Image>().sprite);
        Run("click ClassSelect onMouseOver CancelClassBoard", "click RaceSelect onMouseOver CancelRaceBoard");
        // Find returns only active objects, so null here means both boards are hidden again.
        Assert.Null(GameObject.Find("ClassBoard") ?? GameObject.Find("RaceBoard"));
    }

    [Fact]
    public void StartGameNeedsClassAndRaceThenConnectsAndLoadsTheGame() {
        Program.Start();
        // With no race chosen, StartGame leaves the menu as it is, even after six frames.
        Run("click ClassSelect classSelect classSetOnClickButton 0", "type NameField Ann", "click RoomManager roomManager StartGame", "wait 6");
        Assert.Null(GameObject.Find("ConnectingPanel") ?? GameObject.Find("GameManager"));
        Run("click RaceSelect classSelect classSetOnClickButton 1", "click RoomManager roomManager StartGame");
        Assert.Null(GameObject.Find("NamePanel"));
        Assert.NotNull(GameObject.Find("ConnectingPanel"));
        Assert.Equal("Ann", PhotonNetwork.LocalPlayer.NickName);
        // Once both picks are made, four frames are enough to reach the game scene.
        Run("wait 4");
        Assert.NotNull(GameObject.Find("GameManager"));
        Assert.Equal(("Warrior", "Elf"), (gameManagerServer._className, gameManagerServer._raceName));
    }

    [Fact]
    public void OwnPlayerSpawnsSetUp() {
        var p = Enter();
        Assert.Same(p.cam.GetComponent<Camera>(), Camera.main);
        Assert.Equal((true, true, false), (p.inputerCanva.activeSelf, p.GetComponent<health>().enabled, p.transform.Find("hpText").gameObject.activeSelf));
        Assert.Equal(("Hero", 1f), (p.name_text.text, p.name_text.color.b));
        Assert.Equal(("Mage", "Human"), (p._myClass, p._myRace));
        Assert.NotNull(p.ClassControllerScript.contentOfSkillTree.transform.Find("MageTree(Clone)"));
        // Console output is captured to read what key C prints.
        var output = new System.IO.StringWriter();
        Console.SetOut(output);
        Run("key C", "wait 1");
        Assert.EndsWith("Mage" + Environment.NewLine, output.ToString());
    }

    [Fact]
    public void AxesMoveOwnPlayerButNotWhileTyping() {
        var p = Enter();
        Run("axis 1 1", "wait 10");
        // A diagonal axis is normalized, so y moves 10 frames × 0.02 s × speed 5 / √2 ≈ 0.707.
        Assert.Equal(10 * 0.02f * 5 / MathF.Sqrt(2), p.transform.position.y, 3);
        var animator = p.GetComponent<movement>().animator.floats;
        Assert.Equal((1, 1, 1), (animator["Horizontal"], animator["Vertical"], animator["speed"]));
        var y = p.transform.position.y;
        // Typing focuses the chat field, which stops movement, so y stays put although the axis
        // points up.
        Run("axis 0 0", "wait 1", "type ChatField hi", "axis 0 1", "wait 10");
        Assert.Equal(y, p.transform.position.y);
    }

    [Fact]
    public void ChatShowsTextAboveThePlayerForTwoSeconds() {
        var p = Enter();
        // 95 frames are 1.9 s, still within the two seconds; 10 more make 2.1 s, and by then the
        // text is hidden.
        Run("type ChatField hello", "click Player(Clone) playerSetup sendText", "wait 95");
        Assert.Equal(("hello", true), (Text(p.textOnline.transform), p.textOnline.activeSelf));
        Assert.Equal(("", false), (p.inputField.text, p.ifTyping()));
        Run("wait 10");
        Assert.False(p.textOnline.activeSelf);
    }

    [Fact]
    public void SlashFliesTowardsTheMouseAndHurtsOnlyOthers() {
        var p = Enter();
        Run("mouse 0 1", "key Z", "wait 11");
        var slash = GameObject.Find("sword_slash(Clone)");
        Assert.Equal("Hero", slash.GetComponent<forceDamage>().user);
        // 10 × 0.02 × 8 = 1.6 upward, towards the mouse at (0, 1), so the expected distance counts
        // ten frames of travel out of the eleven.
        Assert.Equal(10 * 0.02f * 8, slash.transform.position.y, 3);
        // The player's own slash leaves their hp at 100.
        Assert.Equal(100, Hp(p));
        Run("wait 20");
        Assert.False(slash);
        // A slash placed on the player and marked with another user's name does hurt: 100 − 10 =
        // 90.
        slash = PhotonNetwork.Instantiate("sword_slash", p.transform.position, Quaternion.identity);
        slash.GetComponent<PhotonView>().RPC("setUser", RpcTarget.All, "Other");
        Run("wait 1");
        Assert.Equal(90, Hp(p));
    }

    [Fact]
    public void BombHurtsOnlyOnceExplodedAndIsGoneAtMinusOne() {
        var p = Enter();
        Run("mouse 1 0", "key X", "wait 2");
        var bomb = GameObject.Find("bomb(Clone)");
        var countdown = bomb.transform.Find("Countdown");
        Assert.Equal("5.0", Text(countdown));
        Run("wait 200");
        // After 202 frames the bomb has slid past x 2 towards the mouse at (1, 0), and it has
        // still hurt no one.
        Assert.Equal((true, 100), (bomb.transform.position.x > 2, Hp(p)));
        Run("wait 60");
        Assert.Equal(("explosion", 1f, false), (bomb.GetComponent<SpriteRenderer>().sprite.name, bomb.transform.localScale.x, countdown.gameObject.activeSelf));
        // The explosion deals the bomb's 20 damage: 100 − 20 = 80.
        Assert.Equal(80, Hp(p));
        Run("wait 50");
        Assert.False(bomb);
    }

    [Fact]
    public void TakeDamageUpdatesHpAndItsBarsOnTheOwnersClientOnly() {
        var p = Enter();
        var h = p.GetComponent<health>();
        h.pv.RPC("takeDamage", RpcTarget.All, 30);
        Run("wait 1");
        Assert.Equal(("70/100", "70/100"), (h.healthBarText.text, h.hpText.text));
        Assert.Equal(0.7f, h.healthBar.color.g, 3);
        // The texts show 70 at once, while after one frame the fill has only moved part of the way
        // from 1 toward 0.7.
        Assert.InRange(h.healthBar.fillAmount, 0.7f, 0.99f);
        h.pv.Owner = new Photon.Realtime.Player();
        // With another owner, IsMine is false, so the second hit leaves hp at 70.
        h.pv.RPC("takeDamage", RpcTarget.All, 30);
        Assert.Equal(70, Hp(p));
    }

    [Fact]
    public void NpcTalksThePlayerThroughItsLines() {
        var p = Enter();
        var npc = GameObject.Find("NPC").GetComponent<dialoger>();
        var board = npc.dialogCanvas.transform.Find("Frame").Find("board");
        var skillBoard = p.GetComponent<uiPlayer>().skillSetSystem;
        // At 5 × 0.02 = 0.1 a frame, 45 frames bring the player to about x 4.5, within the NPC's
        // reach, which begins past 4. The following 20 frames back take the player out of reach
        // again.
        Run("axis 1 0", "wait 45");
        Assert.True(npc.dialogCanvas.activeSelf);
        Run("axis -1 0", "wait 20");
        Assert.False(npc.dialogCanvas.activeSelf);
        Run("axis 1 0", "wait 20", "axis 0 0", "key Space", "wait 1");
        // One frame after Space, the content shows only "W", the first letter of the first line.
        Assert.Equal(("Elder", "W"), (Text(board.Find("NameText")), Text(board.Find("ContentText"))));
        Assert.Equal((0, false, true), (p.GetComponent<movement>().speed, skillBoard.activeSelf, npc.dialogSoundEffect.isPlaying));
        Run("wait 100", "key Space", "wait 100");
        Assert.Equal((npc.contentText[1], false), (Text(board.Find("ContentText")), npc.dialogSoundEffect.isPlaying));
        // Space, pressed after the last line, closes the dialog and restores the speed and the
        // skill panel.
        Run("key Z", "wait 30", "key Space", "wait 1");
        Assert.Equal((false, 5, true), (npc.dialogCanvas.activeSelf, p.GetComponent<movement>().speed, skillBoard.activeSelf));
    }

    [Fact]
    public void SkillTreeHidesTheOtherPanels() {
        var ui = Enter().GetComponent<uiPlayer>();
        // Opening the skill tree hides chat, and closing it brings chat back.
        Run("click Player(Clone) uiPlayer OpenSkillTreeSystem");
        Assert.Equal((true, false), (ui.skillTreeSystem.activeSelf, ui.ChatSystem.activeSelf));
        Run("click Player(Clone) uiPlayer CloseSkillTreeSystem");
        Assert.Equal((false, true), (ui.skillTreeSystem.activeSelf, ui.ChatSystem.activeSelf));
        ui.ManageSkillBoard(false);
        Assert.False(ui.skillSetSystem.activeSelf);
    }
}
