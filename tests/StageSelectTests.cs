// Stage select (issue 7, job 1): the stages open up to stageLevel, the stage and village buttons load
// their scenes through LoadingScreenManager, the pet buttons fill the two skill slots and Reset empties them.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

public class StageSelectTests
{
    PlayerData _data;
    StageSelectManager _select;

    /// <summary>
    /// Builds the stage select canvas and activates it for one frame. Wanteds and clear marks start
    /// hidden, so whatever is shown afterwards comes from the save; the five extra lock images
    /// start shown.
    /// </summary>
    void OpenStageSelect()
    {
        GameObject canvas = GameHost.SceneRoot("StageSelect");
        _select = canvas.AddComponent<StageSelectManager>();
        _select.wanteds = GameHost.NewObjects(canvas, "Wanted", 23);
        _select.clearMarks = GameHost.NewObjects(canvas, "Clear", 23);
        _select.extraImages = GameHost.NewObjects(canvas, "ExtraLock", 5);
        foreach (GameObject go in _select.wanteds) go.SetActive(false);
        foreach (GameObject go in _select.clearMarks) go.SetActive(false);
        _select.languageText = GameHost.NewTexts(canvas, "Text", 28);
        _select.skill01BaseImage = GameHost.Child(canvas, "Slot01").AddComponent<Image>();
        _select.skill02BaseImage = GameHost.Child(canvas, "Slot02").AddComponent<Image>();
        _select.buttonBaseImage = new Image[6];
        for (int i = 0; i < 6; i++) _select.buttonBaseImage[i] = GameHost.Child(canvas, "PetButton" + i).AddComponent<Image>();
        _select.lockImage = new Sprite("Lock");
        // Seven pet sprites, indices 0 to 6, addressed by slot numbers; lockImage marks a locked
        // slot.
        _select.skillMonImage = new Sprite[7];
        for (int i = 0; i < 7; i++) _select.skillMonImage[i] = new Sprite("Pet" + i);
        canvas.SetActive(true);
        GameHost.Frames(1);
    }

    /// <summary>
    /// A slot02 of -1 means slot 2 is locked and must show lockImage.
    /// </summary>
    void AssertSlots(int slot01, int slot02)
    {
        Assert.Equal(slot01, _data.skill01Number);
        Assert.Equal(slot02, _data.skill02Number);
        Assert.Same(_select.skillMonImage[slot01], _select.skill01BaseImage.sprite);
        Assert.Same(slot02 < 0 ? _select.lockImage : _select.skillMonImage[slot02], _select.skill02BaseImage.sprite);
    }

    [Fact]
    public void StagesOpenUpToStageLevelAndEachButtonLoadsItsScene()
    {
        GameHost.NewEngine();
        _data = GameHost.NewGame();
        _data.stageLevel = 3;
        OpenStageSelect();

        // Stage level 3: stages 1 to 3 are offered, and stages 1 and 2 are marked cleared.
        for (int i = 0; i < 23; i++) Assert.Equal(i < 3, _select.wanteds[i].activeSelf);
        for (int i = 0; i < 23; i++) Assert.Equal(i < 2, _select.clearMarks[i].activeSelf);
        Assert.Equal(DataManager.MultiLanguage(176), _select.languageText[0].text);

        string[] stages = { "GoblinHill01", "GoblinHill02", "GoblinHill03", "DarkCave01", "DarkCave02", "DarkCave03",
            "Cemetery01", "Cemetery02", "Cemetery03", "Catacomb01", "Catacomb02", "Catacomb03", "ForestofDeath01",
            "ForestofDeath02", "ForestofDeath03", "RockMuntain01", "RockMuntain02", "RockMuntain03",
            "Extra01", "Extra02", "Extra03", "Extra04", "Extra05", "VillageButton" };
        for (int i = 0; i < stages.Length; i++)
        {
            // Each button is invoked by name in screen order, and one frame lets its load finish.
            typeof(StageSelectManager).GetMethod(stages[i]).Invoke(_select, null);
            GameHost.Frames(1);
            // Stage i loads build index 7 + i (GoblinHill01 is 7, RockMuntain03 is 24), Extra01 to
            // Extra05 load 38 to 42, and the village button loads 1.
            int expected = i < 18 ? 7 + i : (i < 23 ? 38 + i - 18 : 1);
            Assert.Equal(expected, SceneManager.GetActiveScene().buildIndex);
        }
        // The DataManager object is still present after all the loads.
        Assert.NotNull(GameObject.FindGameObjectWithTag("DataManager"));
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void AFreshSaveOpensTheFirstStageAndTheLastStagesUncoverTheExtras()
    {
        GameHost.NewEngine();
        _data = GameHost.NewGame();
        _data.stageLevel = 0;
        OpenStageSelect();
        // A save at level 0 is raised to 1 on opening, so stage 1 is offered but not marked
        // cleared.
        Assert.Equal(1, _data.stageLevel);
        Assert.True(_select.wanteds[0].activeSelf);
        Assert.False(_select.wanteds[1].activeSelf);
        Assert.False(_select.clearMarks[0].activeSelf);

        // Stage 21 (the third extra) clears 20 stages and uncovers the first three extras.
        _data.stageLevel = 21;
        // One frame without reopening: the screen follows a changed stageLevel.
        GameHost.Frames(1);
        Assert.True(_select.wanteds[20].activeSelf);
        Assert.False(_select.wanteds[21].activeSelf);
        Assert.True(_select.clearMarks[19].activeSelf);
        Assert.False(_select.clearMarks[20].activeSelf);
        // Lock images 0 to 2 are hidden, while 3 and 4 are still shown.
        for (int i = 0; i < 5; i++) Assert.Equal(i >= 3, _select.extraImages[i].activeSelf);
    }

    [Fact]
    public void PetButtonsFillBothSlotsAndResetEmptiesThemForASwap()
    {
        GameHost.NewEngine();
        _data = GameHost.NewGame();
        _data.buyFireMon = 1;
        _data.buyIceMon = 1;
        OpenStageSelect();
        // A bought pet opens slot 2, empty; slot 1 keeps what the save had.
        AssertSlots(0, 0);
        // Pet button i shows sprite i + 1: fire's button 1 shows sprite 2, and ice's button 5
        // shows sprite 6.
        Assert.Same(_select.skillMonImage[2], _select.buttonBaseImage[1].sprite);
        Assert.Same(_select.skillMonImage[6], _select.buttonBaseImage[5].sprite);

        _select.SkillFireMonButton();
        AssertSlots(2, 0);
        // A pet already in a slot is not placed twice, and the unbought wind pet is ignored.
        _select.SkillFireMonButton();
        AssertSlots(2, 0);
        _select.SkillIceMonButton();
        AssertSlots(2, 6);
        _select.SkillWindMonButton();
        AssertSlots(2, 6);

        // After a reset, the first pet pressed goes to slot 1 and the second to slot 2.
        _select.ResetButton();
        AssertSlots(0, 0);
        _select.SkillIceMonButton();
        _select.SkillFireMonButton();
        AssertSlots(6, 2);

        // Opened again with ice saved in slot 1 and slot 2 empty: ice cannot fill slot 2 as well.
        _data.skill02Number = 0;
        OpenStageSelect();
        _select.SkillIceMonButton();
        AssertSlots(6, 0);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void WithNoPetBoughtSlotOneIsHealingAndSlotTwoStaysLocked()
    {
        GameHost.NewEngine();
        _data = GameHost.NewGame();
        _data.skill01Number = 0;
        OpenStageSelect();
        // With no pet bought, slot 1 becomes 1 and slot 2 is locked.
        AssertSlots(1, -1);

        _select.ResetButton();
        _select.SkillHealingMonButton();
        // A reset does not unlock slot 2: healing returns to slot 1, and the unbought fire pet
        // changes nothing.
        _select.SkillFireMonButton();
        AssertSlots(1, -1);

        // Once a pet is bought, healing may move to slot 2 after a reset.
        _data.buyEarthMon = 1;
        OpenStageSelect();
        AssertSlots(1, 0);
        _select.ResetButton();
        _select.SkillEarthMonButton();
        _select.SkillHealingMonButton();
        AssertSlots(5, 1);
    }
}
