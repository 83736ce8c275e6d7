/*
 * Each fact loads a scene through Play's Load, drives it with Run steps such as "60 Horizontal=1",
 * then reads objects back through Named, All, gm, Scene and Program.Status to assert on the state.
 * Facts share static state, such as GManager's final totals, Door.lastGoldDelta, PlayerPrefs and
 * Scenes. Several facts set those statics before loading so that the scene starts from known
 * numbers.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static Play;

// Plays through the scenes as the host builds them, then checks the rules that the play rests on.
public class GameTests
{
    [Fact]
    public void TitleMenuMovesTheCursorStartsAGameAndQuits()
    {
        // The first two downward steps end on "scores", and one upward step after a pause returns
        // to "new game". Submit does not change the scene at once: it is still Title 30 steps
        // later, and Game after 32 more.
        Load("Title");
        var menu = Named<Image>("menu");
        Run("1 Vertical=-1", "1 Vertical=-1");
        Assert.Equal("scores", menu.sprite.name);
        Run("15", "1 Vertical=1", "1 Submit", "30");
        Assert.Equal(("new game", "Title"), (menu.sprite.name, Scene));
        Run("32");
        Assert.Equal("Game", Scene);

        // A downward step, a pause, another downward step and Submit leave Application.isPlaying
        // false instead of loading a scene.
        Load("Title");
        Run("1 Vertical=-1", "15", "1 Vertical=-1", "1 Submit");
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void TheExamplePlayThroughRobsAHouseEscapesAndReturnsToTheTitle()
    {
        Load("Title");
        // The recorded play is read four folders above the test binary's directory and fed to Run,
        // one line per step.
        Run(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "../../../../example/play.txt")));
        Assert.Equal("Title", Scene);
        Assert.Equal(1, GManager.finalHouse);
        // The gold is checked within 71 to 129 rather than as one number, so the loot of the same
        // recorded play may vary between runs.
        Assert.InRange(GManager.finalGold, 71, 129);
    }

    [Fact]
    public void MapLoaderBuildsTheLayersSpawnsTheSpecialTilesAndSizesTheMap()
    {
        Load("Game");
        // The assert is order-sensitive: ground first, then roof top, then collision.
        Assert.Equal(new[] { "ground", "roof top", "collision" }, All<Tilemap>().Select(t => t.gameObject.name));
        Assert.Equal("foreground", Named<TilemapRenderer>("roof top").sortingLayerName);
        var collision = Named<TilemapRenderer>("collision");
        Assert.Equal((2, false), (collision.sortingOrder, collision.enabled));
        Assert.Equal(RigidbodyType2D.Static, collision.GetComponent<Rigidbody2D>().bodyType);
        // The wall row at y = 11 stops a ray on the decor layer.
        Assert.Same(collision.transform, Physics2D.Raycast(new Vector2(2.5f, 9.5f), Vector2.up, 5, LayerMask.GetMask("decor")).transform);

        // Sorted door times give 1, 2 and 3, so exactly three doors exist and their times differ.
        Assert.Equal(new[] { 1f, 2f, 3f }, All<Door>().Select(d => d.m_doorTime).OrderBy(t => t));
        Assert.Equal(620, All<GuardController>().Single().m_goldTrigger);
        // GuardController counts as a DogController, so the plain dog is found by excluding
        // guards. Triggers: guard 620, dog 1100, small fence 620, large fence -1.
        Assert.Equal(1100, All<DogController>().Single(d => !(d is GuardController)).m_goldTrigger);
        Assert.Equal((620, -1), (Named<Fence>("fence").m_goldTrigger, Named<Fence>("large fence").m_goldTrigger));
        // Spawned objects sit at cell centres (x.5, y.5). The window light is pushed to z -1 and
        // the lantern light to z -1.5, at a whole-number x.
        Assert.Equal(new Vector3(3.5f, 6.5f, 0), All<Escape>().Single().transform.position);
        Assert.Equal(new Vector3(9.5f, 6.5f, -1), Named<Light>("window light").transform.position);
        Assert.Equal(new Vector3(9f, 3.5f, -1.5f), Named<Light>("lantern light").transform.position);
        Assert.Equal(new Vector3(2.5f, 9.5f, 0), Named<SpriteRenderer>("hay").transform.position);
        Assert.Equal(new Vector3(12.5f, 3.5f, 0), Named<SpriteRenderer>("barrel").transform.position);
        Assert.Equal((20, 20), (gm.mapWidth, gm.mapHeight));
    }

    [Fact]
    public void AFirstRunPlaysTheIntroAndTutorialAndAReturningPlayerSkipsIt()
    {
        // With returning false the intro plays: 91 steps in, the story shows its nightfall line
        // and the camera is between y 13.2 and 13.6.
        Load("Game", returning: false);
        var intro = All<IntroTutoriel>().Single();
        var hero = gm.hero.GetComponent<CharController>();
        Run("61", "30");
        Assert.Equal("Night falls on the village.", intro.storyText.text);
        Assert.InRange(Camera.main.transform.position.y, 13.2f, 13.6f);
        // After 200 more steps the cutscene is gone, but the hero stays disabled behind the blur
        // until Interact. Then 62 steps return control, store the tutorial key and start the
        // music.
        Run("200");
        Assert.False(hero.enabled || intro.cutsceneImage.activeSelf);
        Assert.True(intro.blurCmp.enabled);
        Assert.Contains("text press: Press Interact to start", Program.Status());
        Run("1 Interact", "62");
        Assert.True(hero.enabled && PlayerPrefs.HasKey("tutoriel") && intro.musicSource.isPlaying);
        Assert.False(intro.blurCmp.enabled);

        // A second load of Game gives a hero in control from the start and no story text.
        Load("Game");
        Assert.True(gm.hero.GetComponent<CharController>().enabled && PlayerPrefs.HasKey("tutoriel"));
        Assert.DoesNotContain("text story", Program.Status());
    }

    [Fact]
    public void TheHeroWalksRunsUntilExhaustedAndFadesWhenHidden()
    {
        Load("Game");
        var hero = gm.hero.GetComponent<CharController>();
        // Sixty walking steps cover 2.8 to 3 units from x 3.5, and sixty running steps cover 4.2
        // to 4.5, about one and a half times as far. Running back for sixty more exhausts the hero
        // and leaves m_speed at 3.
        Run("60 Horizontal=1");
        var walked = hero.transform.position.x - 3.5f;
        Assert.InRange(walked, 2.8f, 3f);
        Run("60 Horizontal=1 Run");
        Assert.InRange(hero.transform.position.x - 3.5f - walked, 4.2f, 4.5f);
        Run("60 Horizontal=-1 Run");
        Assert.True(hero.isExhausted);
        Assert.Equal(3, hero.m_speed);

        // With isHidden forced on, 31 steps fade the sprite to alpha 0 and disable the collider;
        // one upward step ends the hiding.
        hero.isHidden = true;
        Run("31");
        Assert.Equal(0, hero.GetComponent<SpriteRenderer>().color.a);
        Assert.False(hero.GetComponent<CircleCollider2D>().enabled);
        Run("1 Vertical=1");
        Assert.False(hero.isHidden);
    }

    [Fact]
    public void TheCameraFollowsTheHeroWithinTheMap()
    {
        Load("Game");
        var camera = Camera.main.transform;
        // x stays at 10 in every case. At the start y is 5.625. A hero at (12, 9) moves y to 9,
        // while at (18, 19) y stops at 14.375, which is 20 − 5.625, so the top margin equals the
        // bottom one.
        Assert.Equal(new Vector3(10, 5.625f, -10), camera.position);
        Place(gm.hero.transform, 12, 9);
        Run("1");
        Assert.Equal(new Vector3(10, 9, -10), camera.position);
        Place(gm.hero.transform, 18, 19);
        Run("1");
        Assert.Equal(new Vector3(10, 14.375f, -10), camera.position);
    }

    [Fact]
    public void PickingADoorPaysItsGoldOnceAndCanLetAVillagerOut()
    {
        Load("Game");
        // With villagerChance at 1 a villager is expected out of the robbed house. The hero stands
        // beside the door whose time is 1.
        gm.villagerChance = 1;
        var door = All<Door>().Single(d => d.m_doorTime == 1);
        var hero = gm.hero.GetComponent<CharController>();
        Place(hero, 4.9f, 3.5f);
        // A hold, a release and a second hold leave the pick under way with the hero still
        // visible. Fifteen more steps finish it and force the hero into hiding, and 62 steps later
        // the hero comes out paid.
        Run("30 Interact", "1", "50 Interact");
        Assert.True(gm.isLockPicking);
        Assert.False(hero.isHidden);
        Run("15 Interact");
        Assert.True(hero.isHidden && hero.forceHidden);
        Assert.False(gm.isLockPicking);
        Run("62");
        Assert.Equal((door.m_gold, 1, false), (gm.gold, gm.houseTheft, hero.isHidden));
        Assert.Contains($"text notification: + {door.m_gold} Gold!", Program.Status());
        Assert.Same(door.robbedIcon, door.interactionRenderer.sprite);
        // Exactly one guard is active, within 1.5 units of (5.5, 2.5), next to the door.
        var villager = All<GuardController>().Single(g => g.m_active);
        Assert.InRange((villager.transform.position - new Vector3(5.5f, 2.5f, 0)).magnitude, 0, 1.5f);

        // Picking the robbed door again changes neither gold, house count nor the picking flag.
        Run("70 Interact");
        Assert.Equal((door.m_gold, 1, false), (gm.gold, gm.houseTheft, gm.isLockPicking));
    }

    [Fact]
    public void AGuardWakesByGoldIsBlindBehindWallsCallsTheFelonyOnALockpickAndChases()
    {
        Load("Game");
        var guard = All<GuardController>().Single();
        // At gold 0 the guard is inactive and unseen. At 700, past its 620 trigger, it wakes with
        // sprite and collider, while the dog, trigger 1100, stays off.
        Run("1");
        Assert.False(guard.m_active || guard.GetComponent<SpriteRenderer>().enabled);
        gm.gold = 700;
        Run("1");
        Assert.True(guard.m_active && guard.GetComponent<SpriteRenderer>().enabled && guard.GetComponent<CircleCollider2D>().enabled);
        Assert.False(All<DogController>().Single(d => !(d is GuardController)).m_active);

        // With the hero at y 8.5, a guard at y 13.5 is blind behind the wall row at y 11. Moved to
        // 10.5, below the wall, it sees the hero.
        guard.m_direction = 0;
        Place(guard, 5.5f, 13.5f);
        Place(gm.hero.transform, 5.5f, 8.5f);
        Run("1");
        Assert.False(guard.seePlayer);
        Place(guard, 5.5f, 10.5f);
        Run("1");
        Assert.True(guard.seePlayer);
        // Sight alone gives only the "Hmm..." notice. A lockpick in view sets felony and follower
        // to 1 and shows the alert sign.
        Assert.Equal((0, 0), (gm.felony, gm.follower));
        Assert.Contains("text notification: Hmm...", Program.Status());

        gm.isLockPicking = true;
        Run("2");
        Assert.Equal((1, 1), (gm.felony, gm.follower));
        Assert.True(guard.alertSign.activeSelf);
        Assert.Contains("text notification: Thief !", Program.Status());
        gm.isLockPicking = false;
        // Thirty steps of chase bring the guard into contact. Hiding then drops the follower, the
        // contact and the sign within two steps.
        Run("30");
        Assert.Equal(1, gm.touchingGuard);
        gm.hero.GetComponent<CharController>().isHidden = true;
        Run("2");
        Assert.Equal((0, 0), (gm.follower, gm.touchingGuard));
        Assert.False(guard.alertSign.activeSelf);
    }

    [Fact]
    public void ADogHoldingTheThiefDuringAFelonyEndsTheGameAndTheLevelStartsAgain()
    {
        Load("Game");
        var dog = All<DogController>().Single(d => !(d is GuardController));
        // A level-1 dog with direction 0 and a felony in force holds the hero after 20 steps, with
        // the bad circle only partly filled.
        dog.SetLevel(1);
        dog.m_direction = 0;
        Place(dog, 3.5f, 5f);
        gm.felony = 1;
        Run("20");
        Assert.Equal(1, gm.touchingGuard);
        Assert.InRange(Named<Image>("bad circle").fillAmount, 0.01f, 0.99f);
        // Sixty more steps end the game. Sixty-two after that, Game is loaded again with a new
        // GManager whose felony and game-over flag are reset.
        Run("60");
        Assert.True(gm.gameOver);
        var caught = gm;
        Run("62");
        Assert.Equal("Game", Scene);
        Assert.NotSame(caught, gm);
        Assert.Equal((0, false), (gm.felony, gm.gameOver));
    }

    [Fact]
    public void TheMusicTurnsToTheActionThemeOnAChaseBackToStealthAndFadesOnGameOver()
    {
        Load("Game");
        var sound = SoundManager.instance;
        var music = sound.GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.Same(sound.stealthTheme, music.clip);
        gm.follower = 1;
        // A follower switches to the action theme within one step and starts gm's own AudioSource.
        // With no follower, the action theme still plays 1700 steps later and gives way to stealth
        // within 160 more, back at full volume 70 steps on.
        Run("1");
        Assert.Same(sound.actionTheme, music.clip);
        Assert.True(gm.GetComponent<AudioSource>().isPlaying);
        gm.follower = 0;
        Run("1700");
        Assert.Same(sound.actionTheme, music.clip);
        Run("160");
        Assert.Same(sound.stealthTheme, music.clip);
        Run("70");
        Assert.Equal(1, music.volume);
        // Game over takes the music to about half volume within 30 steps.
        gm.gameOver = true;
        Run("30");
        Assert.InRange(music.volume, 0.4f, 0.6f);
    }

    [Fact]
    public void AFenceStandsOnceGoldPassesItsTrigger()
    {
        Load("Game");
        var fence = Named<Fence>("fence");
        // The large fence, trigger -1, stands from the start. The small one is still down at
        // exactly 620 gold and stands at 621, so the trigger must be passed, not reached.
        Assert.True(Named<Fence>("large fence").GetComponent<BoxCollider2D>().enabled);
        gm.gold = 620;
        Run("1");
        Assert.False(fence.GetComponent<SpriteRenderer>().enabled || fence.GetComponent<BoxCollider2D>().enabled);
        gm.gold = 621;
        Run("1");
        Assert.True(fence.GetComponent<SpriteRenderer>().enabled && fence.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void HidingInTheExitPlaysTheVictoryClipFadesAndOpensTheEndScreenWithTheFinals()
    {
        Load("Game");
        (gm.gold, gm.houseTheft) = (250, 2);
        // After 40 held Interact steps at the exit, the hero is hidden and the victory clip plays.
        // Sixty steps later the music is stopped and the fade is near opaque (alpha may go to
        // 1.3).
        var hero = gm.hero.GetComponent<CharController>();
        Place(hero, 3.5f, 6f);
        Run("40 Interact");
        Assert.True(hero.isHidden && All<Escape>().Single().audioSource.isPlaying);
        Run("60");
        Assert.True(SoundManager.instance.stopTheMusic);
        Assert.InRange(UIManager.instance.transition.color.a, 0.9f, 1.3f);
        // Two hundred fifty more steps reach Endgame with 250 gold and 2 houses copied. The 350
        // steps in all give a finalTime of 5 to 6.
        Run("250");
        Assert.Equal("Endgame", Scene);
        Assert.Equal((250, 2), (GManager.finalGold, GManager.finalHouse));
        Assert.InRange(GManager.finalTime, 5, 6);
    }

    [Fact]
    public void TheEndScreenShowsTheTotalsAndItsMenuOpensTheScorePanelQuitsAndTriesAgain()
    {
        (GManager.finalGold, GManager.finalHouse, GManager.finalTime) = (500, 2, 42);
        // The total is gold plus 100 per house: 500 + 2 × 100 = 700. The menu is hidden at first
        // and appears on "try again" 65 steps later, with the camera blur on.
        Load("Endgame");
        Run("1 Vertical=-1");
        var status = Program.Status();
        foreach (var line in new[] { "text gold: 500", "text houses: 2 X 100", "text total: 700", "text time: 42 sec" })
            Assert.Contains(line, status);
        Assert.DoesNotContain("image menu", status);
        Run("65");
        Assert.Contains("image menu: try again", Program.Status());
        Assert.True(Camera.main.GetComponent<BlurOptimized>().enabled);
        // These moves and the Submit end with the score panel open and the menu on "send score".
        Run("1 Vertical=-1", "12", "1 Submit", "1 Vertical=-1", "12");
        Assert.True(Scenes.endGame.panelSendScore.activeSelf);
        Assert.Contains("image menu: send score", Program.Status());

        Load("Endgame");
        // From a fresh end screen, two moves down and Submit start a fade that is partly dark
        // after 50 steps and reaches Title 20 steps later. Submit on the first item, "try again",
        // leads to Game.
        Run("70", "1 Vertical=-1", "12", "1 Vertical=-1", "12", "1 Submit", "50");
        Assert.InRange(Scenes.endGame.transition.color.a, 0.6f, 1f);
        Run("20");
        Assert.Equal("Title", Scene);
        Load("Endgame");
        Run("70", "1 Submit", "70");
        Assert.Equal("Game", Scene);
    }

    [Fact]
    public void TheEndPicturesFadeInAndFollowTheGoldBands()
    {
        // Each tuple pairs final gold with the expected pictures and music. Only 500 gives answer
        // B and the bad ending, and the ring goes D, A, B, C as gold runs 0, 500, 2000, 3000.
        foreach (var (gold, answer, ring, music) in new[] { (0, "answer A", "ring D", "good ending"), (500, "answer B", "ring A", "bad ending"), (2000, "answer A", "ring B", "good ending"), (3000, "answer A", "ring C", "good ending") })
        {
            GManager.finalGold = gold;
            Load("Endgame");
            var picture = Named<Image>("picture frame");
            // The picture is still off after 60 steps, and after 70 it is on but only partly faded
            // in.
            Run("60");
            Assert.False(picture.enabled);
            Run("10");
            Assert.True(picture.enabled);
            Assert.InRange(picture.color.a, 0.1f, 0.5f);
            Run("400");
            Assert.Equal((answer, ring, music), (Named<Image>("answer picture").sprite.name, Named<Image>("ring picture").sprite.name, Scenes.endGame.musicSource.clip.name));
        }
    }

    [Fact]
    public void NoticesGoWhenDestroyedAndTheHeroSpriteFollowsItsAnimationEvents()
    {
        Load("Game");
        UIManager.instance.ShowNotification(Vector3.zero, "Hello");
        Assert.Contains("text notification: Hello", Program.Status());
        // One step after DestroyMe the notice text is gone from the status.
        Named<Destroyable>("notification").DestroyMe();
        Run("1");
        Assert.DoesNotContain("Hello", Program.Status());

        var sheet = gm.hero.GetComponent<SpriteAnimationController>();
        // The hero sheet has 13 frames. ChangeSprite(20) shows index 12 and ChangeSprite(-5) shows
        // index 1, so out-of-range requests land on 12 and 1.
        Assert.Equal(13, sheet.spriteList.Length);
        sheet.ChangeSprite(20);
        Run("1");
        Assert.Same(sheet.spriteList[12], gm.hero.GetComponent<SpriteRenderer>().sprite);
        sheet.ChangeSprite(-5);
        Run("1");
        Assert.Same(sheet.spriteList[1], gm.hero.GetComponent<SpriteRenderer>().sprite);
        // A sheet of 11 assets shows its last frame.
        sheet.spriteList = sheet.spriteList.Take(11).ToArray();
        sheet.ChangeSprite(10);
        Run("1");
        Assert.Same(sheet.spriteList[10], gm.hero.GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void DoorsPairTheirGoldOffsetsAndNoOneWalksOffTheBottomOfTheMap()
    {
        Load("Game");
        var door = All<Door>().First();
        // With lastGoldDelta at -12, SetLevel(3) gives 288, which is 3 × 100 − 12, and clears the
        // delta. SetLevel(1) then stores 100 minus its gold, so consecutive doors pair their
        // offsets.
        Door.lastGoldDelta = -12;
        door.SetLevel(3);
        Assert.Equal((288, 0), (door.m_gold, Door.lastGoldDelta));
        door.SetLevel(1);
        Assert.Equal(100 - door.m_gold, Door.lastGoldDelta);

        // A hero at y 0.9 pushed downward for 10 steps ends above 0.9, so the bottom edge of the
        // map holds it back.
        Place(gm.hero.transform, 8.5f, 0.9f);
        Run("10 Vertical=-1");
        Assert.True(gm.hero.transform.position.y > 0.9f);
    }
}
