/*
 * Exercises the objects of the level loaded by PlayLevel(1), found under Level2(Clone): cat
 * powers, bird damage, bombs, boulders, jointed branches and meteors, with score checks after each
 * effect. Fly builds a launched, metamorphosed cat from a resource prefab without using the
 * catapult. Bump makes a single contact by moving an object onto a point for one frame and back
 * for another. L searches inactive children too and returns null once an object is destroyed,
 * which is how removal is checked. Scores are running totals within one fact, so each expected
 * value depends on every effect before it.
 */
using UnityEngine;
using Xunit;

public class TargetTests : GameTest
{
    /// <summary>
    /// Checks every Transform under the level clone, inactive ones included, by exact name. It
    /// returns the first match, or null, so a destroyed object reads as null.
    /// </summary>
    static GameObject L(string name)
    {
        foreach (Transform t in Find("Level2(Clone)").GetComponentsInChildren<Transform>(true))
            if (t.name == name) return t.gameObject;
        return null;
    }

    // A cat of that colour placed in flight and metamorphosed, as the catapult leaves it.
    static GameObject Fly(string type, float x, float y, float vx = 0)
    {
        // The collider and body are added here, and vx is set before the cat is marked launched
        // and metamorphosed, so its power is in place for its first contact.
        GameObject cat = (GameObject)Object.Instantiate(Resources.Load(type), new Vector3(x, y), Quaternion.identity);
        cat.AddComponent<CircleCollider2D>();
        cat.AddComponent<Rigidbody2D>().velocity = new Vector2(vx, 0);
        cat.SendMessage("setLaunched");
        cat.SendMessage("Metamorphose");
        return cat;
    }

    // Puts g at the point for one frame, then back.
    static void Bump(GameObject g, Vector3 at)
    {
        // Restoring the position on the second frame ends the contact, so a later Bump counts as a
        // new one.
        Vector3 from = g.transform.position;
        g.transform.position = at;
        Engine.Frame();
        g.transform.position = from;
        Engine.Frame();
    }

    /// <summary>
    /// Reads the Animator float parameter named damage on that bird.
    /// </summary>
    static float Damage(string bird) { return L(bird).GetComponent<Animator>().GetFloat("damage"); }

    [Fact]
    public void CatPowersAfterMetamorphosisClearWhatTheyReach()
    {
        PlayLevel(1);
        LoadCat();
        // Throw(-11, -1.5) plus a tap after 42 frames fires the white cat's power: it flies level
        // at 30 units per second with gravity off and clears the Box, scoring 500.
        Throw(-11, -1.5f);
        Engine.Frames(42);
        TapEmpty();
        Rigidbody2D white = L("WhiteCat").rigidbody2D;
        Assert.Equal(new Vector2(30, 0), white.velocity);
        Assert.Equal(0, white.gravityScale);
        Engine.Frames(25);
        Assert.Null(L("Box"));
        Assert.Equal(500, Score);

        // Yellow cat dropped at (8.6, 7): within 20 frames it is at y = -4.2, the Boulder's hinge
        // is released and GravityBranch has gravity turned on.
        GameObject yellow = Fly("YellowCat", 8.6f, 7);
        Engine.Frames(2);
        TapEmpty();
        Engine.Frames(20);
        Assert.Equal(-4.2f, yellow.transform.position.y, 3);
        Assert.False(L("Boulder").GetComponent<HingeJoint2D>().enabled);
        Assert.Equal(1, L("GravityBranch").rigidbody2D.gravityScale);

        // Green cat's gas: Bird2 has 20 damage after one frame and is gone 25 frames later, and
        // the cat itself becomes kinematic.
        GameObject green = Fly("GreenCat", 10, 3.4f);
        Engine.Frame();
        Assert.Equal(20, Damage("Bird2"));
        Engine.Frames(25);
        Assert.Null(L("Bird2"));
        Assert.True(green.rigidbody2D.isKinematic);

        // The black cat's blast removes Bird, releases JointedTree1's hinge and shakes the camera,
        // which is back at its saved position 20 frames later.
        Vector3 camera = Camera.main.transform.position;
        Fly("BlackCat", 6, 3.6f);
        Engine.Frame();
        Assert.Null(L("Bird"));
        Assert.False(L("JointedTree1").GetComponent<HingeJoint2D>().enabled);
        Assert.NotEqual(camera, Camera.main.transform.position);
        Engine.Frames(20);
        Assert.Equal(camera, Camera.main.transform.position);

        // The red cat, moving right at 10, becomes layer 16 with mass 1000 and sets off the Bomb,
        // whose sprite is hidden.
        GameObject red = Fly("RedCat", 9, 3, 10);
        Engine.Frames(12);
        Assert.Equal(16, red.layer);
        Assert.Equal(1000, red.rigidbody2D.mass);
        Assert.False(L("Bomb").GetComponent<SpriteRenderer>().enabled);
        // No report starting with "exception" may appear anywhere in the chain.
        Assert.DoesNotContain(Engine.reports, r => r.StartsWith("exception"));
    }

    [Fact]
    public void GreenGasAndBlackBlastFireOnlyOnTheFirstContact()
    {
        PlayLevel(1);
        // After the gas has removed Bird2, a second contact still removes Bird, but the Fade
        // trigger is recorded only once.
        GameObject green = Fly("GreenCat", 10, 3.4f);
        Engine.Frames(25);
        Assert.Null(L("Bird2"));
        Bump(green, L("Bird").transform.position + new Vector3(0, 0.8f));
        Assert.Null(L("Bird"));
        Assert.Single(green.GetComponent<Animator>().triggers, t => t == "Fade");

        // The black cat gets one frame in place, then one Bump beside the Boulder; Explode appears
        // exactly once in its trigger list.
        GameObject black = Fly("BlackCat", 12, -2.2f);
        Engine.Frame();
        Bump(black, L("Boulder").transform.position + new Vector3(0.9f, 0));
        Assert.Single(black.GetComponent<Animator>().triggers, t => t == "Explode");
    }

    [Fact]
    public void ThrownCatBlowsBombWhoseBlastSendsBirdThroughBranchAndOut()
    {
        PlayLevel(1);
        LoadCat();
        // Throw(-10.45, -3.07) reaches the bomb: the explosion scores 1500, the branch falls and
        // Leaves go for 1700, and 260 frames later Bird2 is gone at 6700 in total.
        Throw(-10.45f, -3.07f);
        Engine.Frames(90);
        Assert.Equal(1500, Score);
        Assert.NotNull(Find("Explosion(Clone)"));
        Engine.Frames(40);
        Assert.Null(L("Bomb"));
        Assert.Equal(1, L("GravityBranch").rigidbody2D.gravityScale);
        Assert.Null(Find("Leaves"));
        Assert.Equal(1700, Score);
        Engine.Frames(260);
        Assert.Null(L("Bird2"));
        Assert.Equal(6700, Score);
        // GetParticles copies into an array sized to particleCount, and every feather must lie at
        // y = -4.4.
        ParticleSystem feathers = Get<ParticleSystem>("Feathers(Clone)");
        ParticleSystem.Particle[] all = new ParticleSystem.Particle[feathers.particleCount];
        feathers.GetParticles(all);
        Assert.All(all, p => Assert.Equal(-4.4f, p.position.y));
    }

    [Fact]
    public void MeteorButtonTogglesThenTapSendsMeteorThatExplodesOnBird()
    {
        PlayLevel(1);
        // Two clicks select and then deselect the meteor; the third click selects it again.
        Player.Click("MeteorButton");
        Player.Click("MeteorButton");
        Assert.Null(Find("MeteorSelected"));
        Player.Click("MeteorButton");
        Assert.NotNull(Find("MeteorSelected"));
        // The tap puts the target at the tapped world point, spends one meteor (2 becomes 1) and
        // updates the label at once.
        TapWorld(new Vector3(6, 4.5f));
        Vector3 target = Find("MeteorTarget(Clone)").transform.position;
        Assert.Equal(6, target.x, 3);
        Assert.Equal(4.5f, target.y, 3);
        Assert.Equal(1, PlayerPrefs.GetInt("meteors"));
        Assert.Equal("1", Label("MeteorCount"));
        Assert.NotNull(Find("MeteorIdle"));
        // Bird is still there at 20 frames and gone by 40, with the meteor and target removed and
        // 6000 scored.
        Engine.Frames(20);
        Assert.NotNull(L("Bird"));
        Engine.Frames(20);
        Assert.Null(L("Bird"));
        Assert.Null(Find("Meteor"));
        Assert.Null(Find("MeteorTarget(Clone)"));
        Assert.Equal(6000, Score);
    }

    [Fact]
    public void BirdTakesNoDamageFromLayers10And15AndFallsOnThirdPlainHit()
    {
        PlayLevel(1);
        // Bird2 is moved onto each object in turn: the branches are approached one unit to their
        // right, and the box at its centre.
        GameObject bird = L("Bird2");
        Vector3 right = new Vector3(1, 0);
        foreach (string by in new[] { "JointedBranch", "UnbreakableBranch", "Box", "Box" })
            Bump(bird, L(by).transform.position + right * (by == "Box" ? 0 : 1));
        // Only the two Box contacts add damage, giving 220; the branch contacts add none.
        Assert.Equal(220, Damage("Bird2"));
        // The third plain hit knocks Bird2 out, spawns feathers and brings the score to 5000.
        Bump(bird, L("Box").transform.position);
        Assert.Null(L("Bird2"));
        Assert.NotNull(Find("Feathers(Clone)"));
        Assert.Equal(5000, Score);
    }

    [Fact]
    public void JointedBranchDropsOnFortiethContactWithOneSoundAndUnbreakableHoldsUnderMeteor()
    {
        PlayLevel(1);
        HingeJoint2D[] holds = L("JointedTree1").GetComponents<HingeJoint2D>();
        AudioSource sound = L("JointedTree1").GetComponent<AudioSource>();
        GameObject box = L("Box");
        Vector3 right = new Vector3(1, 0);
        for (int i = 0; i < 40; i++)
        {
            // Checked on every pass, so the first hinge must let go on exactly the fortieth
            // contact.
            Assert.True(holds[0].enabled);
            Bump(box, L("JointedBranch").transform.position + right);
        }
        Assert.False(holds[0].enabled);
        // Dropping the branch scores 100 and starts its sound. Ten more contacts do not keep it
        // going, and it has stopped 35 frames later.
        Assert.Equal(100, Score);
        Assert.True(sound.isPlaying);
        for (int i = 0; i < 10; i++) Bump(box, L("JointedBranch").transform.position + right);
        Engine.Frames(35);
        Assert.False(sound.isPlaying);
        // A meteor aimed at UnbreakableBranch is gone within 40 frames, but the second hinge stays
        // enabled.
        Player.Click("MeteorButton");
        TapWorld(L("UnbreakableBranch").transform.position);
        Engine.Frames(40);
        Assert.Null(Find("Meteor"));
        Assert.True(holds[1].enabled);
    }

    [Fact]
    public void BombAndBoulderScoreOnceWhenHitTwice()
    {
        PlayLevel(1);
        // The red cat starts far above the level, so only Bump creates contacts. Two hits on the
        // Boulder release its hinge but score 1000 only once.
        GameObject cat = Fly("RedCat", 0, 20), boulder = L("Boulder");
        Bump(cat, boulder.transform.position);
        Bump(cat, boulder.transform.position);
        Assert.False(boulder.GetComponent<HingeJoint2D>().enabled);
        Assert.Equal(1000, Score);
        // The chained assignment puts Bird2 and then the Boulder onto the Bomb's position in the
        // same frame. The bomb goes off and the total rises by 1500 to 2500.
        boulder.transform.position = L("Bird2").transform.position = L("Bomb").transform.position;
        Engine.Frame();
        Assert.False(L("Bomb").GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(2500, Score);
    }

    [Fact]
    public void MeteorButtonWithNoneLeftBuysMeteors()
    {
        // One frame runs before meteors is set to 0, and the level then loads with none, so the
        // label shows "+".
        Engine.Frame();
        PlayerPrefs.SetInt("meteors", 0);
        PlayLevel(1);
        Assert.Equal("+", Label("MeteorCount"));
        // With no meteors left, the button starts a market purchase of 80_meteor instead of
        // selecting, so a later tap places no target.
        Player.Click("MeteorButton");
        Assert.True(Reported("log: SOOMLA market purchase of 80_meteor"));
        Assert.Null(Find("MeteorSelected"));
        TapWorld(new Vector3(3, 4.5f));
        Assert.Null(Find("MeteorTarget(Clone)"));
    }
}
