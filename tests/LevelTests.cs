/*
 * Plays the example's level frame by frame through Level.Run and checks the player, camera, key,
 * door, pistol and enemy by what they leave in transforms, components and HUD texts. The
 * constructor reloads the scene, which clears every object from the shared static engine, and then
 * runs one empty frame so each behaviour's Start has run before a test begins. PlacePlayer and
 * AddBox change the scene directly, outside any input line.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

// Each test plays the level that the example builds, one frame already run.
public class LevelTests
{
    public LevelTests()
    {
        Level.Load();
        Level.Run("");
    }

    static PistolScript Pistol => Level.pistol.GetComponent<PistolScript>();

    static Vector3 Destination => Level.enemy.GetComponent<NavMeshAgent>().destination;

    static float DoorAngle => Level.door.transform.rotation.eulerAngles.y;

    static int Health(GameObject owner) => owner.GetComponent<HealthScript>().Health;

    static string Hud(string tag) => GameObject.FindGameObjectWithTag(tag).GetComponent<Text>().text;

    /// <summary>
    /// Sets the world position directly, so the player lands there without any Rigidbody move.
    /// </summary>
    static void PlacePlayer(float x, float y, float z) => Level.player.transform.position = new Vector3(x, y, z);

    static GameObject AddBox(float x, float y, float z)
    {
        GameObject box = new GameObject("Box");
        box.AddComponent<BoxCollider>();
        box.transform.localPosition = new Vector3(x, y, z);
        return box;
    }

    [Fact]
    public void MouseTurnsThePlayerAndTiltsTheCameraUpToNinetyDegrees()
    {
        Level.Run("Mouse_X=10 Mouse_Y=0.6");
        // One frame with Mouse X at 10 must give a yaw of 20 degrees.
        Assert.Equal(20f, Level.player.transform.rotation.eulerAngles.y, 3);
        Assert.Equal(0.5f, Level.camera.transform.TransformDirection(Vector3.forward).y, 3);
        Level.Run("10 Mouse_Y=0.6");
        // A forward y of 0.5 is a 30-degree upward tilt, and ten more frames like the first would
        // add 300 more, so a forward y of exactly 1 shows the tilt stopping at 90.
        Assert.Equal(1f, Level.camera.transform.TransformDirection(Vector3.forward).y, 3);
    }

    [Fact]
    public void AxesWalkAlongThePlayersOwnForwardAndRight()
    {
        Level.Run("Mouse_X=45");
        Level.Run("11 Vertical=1 Horizontal=1");
        Vector3 position = Level.player.transform.position;
        // The end point (1, 1, -1) means forward has turned to +x and right to -z, a 90-degree
        // turn, with equal travel along both.
        Assert.Equal(1f, position.x, 3);
        Assert.Equal(1f, position.y);
        Assert.Equal(-1f, position.z, 3);
    }

    [Fact]
    public void SpaceOnTheGroundGivesAnUpwardImpulse()
    {
        Level.Run("2 Space");
        // The Rigidbody here has mass 1 and never applies drag or moves by its velocity, so 120 is
        // the total impulse added.
        Assert.Equal(120f, Level.player.GetComponent<Rigidbody>().velocity.y);
        Assert.Equal(5f, Level.player.GetComponent<Rigidbody>().drag);
    }

    [Fact]
    public void NoJumpInTheAirOrFromAFloorNotTaggedGround()
    {
        Rigidbody body = Level.player.GetComponent<Rigidbody>();
        // At y 3 the player's box spans y 2 to 4, clear of the floor's top at 0.
        PlacePlayer(0, 3, 0);
        Level.Run("2 Space");
        Assert.Equal(0f, body.drag);
        GameObject.FindGameObjectWithTag("Ground").tag = "Untagged";
        PlacePlayer(0, 1, 0);
        Level.Run("2 Space");
        Assert.Equal(5f, body.drag);
        Assert.Equal(0f, body.velocity.y);
    }

    [Fact]
    public void ShiftWhileWalkingForwardCrouchesUntilReleased()
    {
        Level.Run("LeftShift Vertical=1");
        Assert.Equal(1.5f, Level.player.transform.localScale.y);
        Assert.Equal(30f, Level.player.GetComponent<PlayerController>().jumpSpeed);
        Level.Run("");
        Assert.Equal(2f, Level.player.transform.localScale.y);
        Assert.Equal(120f, Level.player.GetComponent<PlayerController>().jumpSpeed);
    }

    [Fact]
    public void ACeilingWithinTwoUnitsKeepsThePlayerCrouched()
    {
        // The box spans y 2 to 3, one unit above the player's centre; once moved to y 10, its
        // underside is 8.5 units above the centre.
        GameObject ceiling = AddBox(0, 2.5f, 0);
        Level.Run("LeftShift Vertical=1");
        Level.Run("");
        Assert.Equal(1.5f, Level.player.transform.localScale.y);
        ceiling.transform.localPosition = new Vector3(0, 10, 0);
        Level.Run("");
        Assert.Equal(2f, Level.player.transform.localScale.y);
    }

    [Fact]
    public void HoldingLLoadsTheLevelAsItStarted()
    {
        GameObject before = Level.player;
        Level.Run("30 Horizontal=1");
        // The reload happens at the end of this frame, and Build then sets Level.player to the new
        // object.
        Level.Run("l");
        Assert.NotSame(before, GameObject.FindGameObjectWithTag("Player"));
        Assert.Equal(new Vector3(0, 1, 0), Level.player.transform.position);
        Assert.Equal("Keys: 0", Hud("DisplayKeys"));
    }

    [Fact]
    public void WalkingIntoTheSpinningKeyTakesIt()
    {
        Level.Run("10");
        // Eleven frames have run by now, the constructor's and these ten.
        Assert.Equal(11f, Level.key.transform.rotation.eulerAngles.y, 3);
        // The player's box, half a unit wide on each side, meets the key's box (x 2.75 to 3.25)
        // once its centre passes x 2.25.
        Level.Run("30 Horizontal=1");
        Assert.Equal("Keys: 1", Hud("DisplayKeys"));
        Assert.Null(GameObject.FindGameObjectWithTag("Key"));
    }

    [Fact]
    public void EWithAKeyOpensTheLockedDoorAndSpendsTheKey()
    {
        Level.Run("30 Horizontal=1");
        Level.Run("e");
        Assert.Equal(90f, DoorAngle, 3);
        Assert.Equal("Keys: 0", Hud("DisplayKeys"));
    }

    [Fact]
    public void LockedDoorIgnoresEWithoutAKeyOrOutOfReachThenToggles()
    {
        Level.Run("e");
        Assert.Equal(0f, DoorAngle);
        Level.player.GetComponent<PlayerController>().AddKey();
        PlacePlayer(6, 1, 0);
        // From x 6 the door is about 4.9 units away, against 2.5 from the origin; the key still
        // held shows the door did not open.
        Level.Run("e");
        Assert.Equal("Keys: 1", Hud("DisplayKeys"));
        PlacePlayer(0, 1, 0);
        Level.Run("e");
        Level.Run("e");
        // The first press spends the key and opens the door, and the second closes it.
        Assert.Equal(0f, DoorAngle);
        Level.Run("e");
        // With no key left the door still opens, so it stays unlocked once it has been opened.
        Assert.Equal(90f, DoorAngle, 3);
        Assert.Equal("Keys: 0", Hud("DisplayKeys"));
    }

    [Fact]
    public void AShotSpendsARoundAndMakesTheHitEnemyChase()
    {
        Level.Run("Mouse0");
        Assert.Equal("Ammo: 9 / 50", Hud("DisplayAmmo"));
        Assert.Equal(90, Health(Level.enemy));
        // From the camera at height 1.8, a line along +z passes through the enemy's box (y 0 to 2,
        // z 9.5 to 10.5).
        Assert.Equal(Level.player.transform.position, Destination);
    }

    [Fact]
    public void NoShotBeforeTheDelayWhileReloadingOrWhenEmpty()
    {
        Level.Run("Mouse0");
        Level.Run("Mouse0");
        Assert.Equal(9, Pistol.currentAmmo);
        Level.Run("50");
        Level.Run("r");
        Level.Run("Mouse0");
        Assert.Equal(12, Pistol.currentAmmo);
        Level.Run("55");
        Pistol.currentAmmo = 0;
        Pistol.storedAmmo = 0;
        Level.Run("Mouse0");
        Assert.Equal(0, Pistol.currentAmmo);
    }

    [Fact]
    public void RRefillsAPartUsedMagazineAndTheHudFollowsAfterReloadTime()
    {
        Level.Run("r");
        // The magazine of 10 takes 2 rounds from the store of 50 to hold 12; the HUD changes only
        // after 55 frames (1.1 s).
        Assert.Equal(12, Pistol.currentAmmo);
        Assert.Equal(48, Pistol.storedAmmo);
        Assert.Equal("Ammo: 10 / 50", Hud("DisplayAmmo"));
        Level.Run("55");
        Assert.Equal("Ammo: 12 / 48", Hud("DisplayAmmo"));
    }

    [Fact]
    public void ReloadWithAShortStoreAFullMagazineAndAnEmptyOne()
    {
        Pistol.currentAmmo = 12;
        Level.Run("r");
        Level.Run("Mouse0");
        Assert.Equal(11, Pistol.currentAmmo);
        Pistol.storedAmmo = 5;
        Level.Run("r");
        // 11 + 1 fills the magazine and leaves 5 - 1 = 4 stored.
        Assert.Equal((12, 4), (Pistol.currentAmmo, Pistol.storedAmmo));
        Pistol.currentAmmo = 5;
        Pistol.storedAmmo = 1;
        Level.Run("r");
        // With one round stored, 5 + 1 = 6 and the store is empty.
        Assert.Equal((6, 0), (Pistol.currentAmmo, Pistol.storedAmmo));
        Pistol.currentAmmo = 0;
        Pistol.storedAmmo = 50;
        Level.Run("");
        // An empty magazine refills after one frame with no key held: taking 12 from 50 leaves 38.
        Assert.Equal((12, 38), (Pistol.currentAmmo, Pistol.storedAmmo));
    }

    [Fact]
    public void EnemyWandersThenChasesThePlayerNearby()
    {
        Vector3 wandering = Destination;
        // 140 frames are 2.8 s, and the 15 that follow make 3.1 s.
        Level.Run("140");
        Assert.Equal(wandering, Destination);
        Level.Run("15");
        Assert.NotEqual(wandering, Destination);
        Assert.True(Vector3.Distance(Level.enemy.transform.position, Destination) <= 30f);
        PlacePlayer(0, 1, 8.5f);
        Level.Run("");
        Assert.Equal(Level.player.transform.position, Destination);
    }

    [Fact]
    public void EnemyAttacksOnlyInRangeAndGivesUpTwoSecondsAfterThePlayerLeaves()
    {
        Level.enemy.GetComponent<EnemyController>().attackRange = 1f;
        // With attackRange 1, a player 1.5 units away is out of reach, so 60 frames leave health
        // at 100.
        PlacePlayer(0, 1, 8.5f);
        Level.Run("60");
        Assert.Equal(100, Health(Level.player));
        PlacePlayer(0, 1, 0);
        Level.Run("90");
        PlacePlayer(0, 1, -1);
        Level.Run("");
        // The player left 91 frames (1.82 s) ago and is still chased.
        Assert.Equal(Level.player.transform.position, Destination);
        Level.Run("15");
        PlacePlayer(0, 1, 0);
        Level.Run("");
        // After 106 frames, or 2.12 s, the chase has stopped.
        Assert.NotEqual(Level.player.transform.position, Destination);
    }

    [Fact]
    public void EnemyInFrontHitsThePlayerOncePerAttackRate()
    {
        PlacePlayer(0, 1, 8.5f);
        Level.Run("60");
        Assert.Equal(90, Health(Level.player));
        Level.Run("50");
        Assert.Equal(80, Health(Level.player));
    }

    [Fact]
    public void AWallBetweenTakesTheEnemysHit()
    {
        // The wall spans z 9.15 to 9.35, between the player's box (up to z 9) and the enemy's
        // (from z 9.5).
        AddBox(0, 1, 9.25f).transform.localScale = new Vector3(2, 2, 0.2f);
        PlacePlayer(0, 1, 8.5f);
        Level.Run("60");
        Assert.Equal(100, Health(Level.player));
    }

    [Fact]
    public void DamageLowersHealthAndSliderAndZeroRemovesTheEnemy()
    {
        Slider slider = Level.enemy.GetComponent<HealthScript>().slider;
        Level.Run("Mouse0");
        Assert.Equal((90f, 100f), (slider.value, slider.maxValue));
        Level.enemy.GetComponent<HealthScript>().Health = 10;
        Level.Run("50");
        // With health set to 10, one more shot of 10 brings it to 0.
        Level.Run("Mouse0");
        Assert.Null(GameObject.FindGameObjectWithTag("Enemy"));
    }
}
