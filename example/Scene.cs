// Scene 0, gameplay half: managers, camera, player and witch, the room, the track patches and splines, the element
// generators with their prefabs, and placeholders for the scenery scripts (under "Props"). The menus half is
// SceneMenus.Build(). Components are added in the order their Awake/Start need each other.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using El = ElementsGenerator.ElementType;

public static class Scene
{
    /// <summary>
    /// Sizes every per-patch array in Track and the patchIndex mapping in Levels. Splines come
    /// three per patch.
    /// </summary>
    public const int PatchCount = 3;
    const float SplineSpeed = 10f;
    /// <summary>
    /// Spline name suffixes in difficulty order. Index d in Track picks both the name and the slot
    /// p * 3 + d.
    /// </summary>
    static readonly string[] Difficulty = { "E", "M", "H" };
    /// <summary>
    /// This order fixes the prefab numbering: Character_1 and RoomCharacter_1 are nito, and so on
    /// up to 6.
    /// </summary>
    static readonly CharacterType[] Characters =
        { CharacterType.nito, CharacterType.femaleaviator, CharacterType.yb, CharacterType.butcher, CharacterType.eldiablo, CharacterType.hotpants };
    /// <summary>
    /// Both hold state for the helpers: prefabs is set in Build and props in Props. Prefab, Fx and
    /// Prop only work after those are assigned.
    /// </summary>
    static GameObject prefabs, props;

    // ---- helpers ----
    static GameObject Go(GameObject parent, string path, float x = 0f, float y = 0f, float z = 0f)
    {
        // SceneKit.Make builds the object at the given path under parent. The position set here is
        // local to that parent.
        GameObject go = SceneKit.Make(parent, path);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Add<T>(GameObject parent, string path) where T : Component { return SceneKit.Add<T>(parent, path); }

    // A root object with one component whose fields are set before its Awake runs.
    static T Root<T>(string name, Action<T> setup = null) where T : Component
    {
        GameObject go = new GameObject(name);
        // Awake does not run on an inactive GameObject, so the component's fields can be filled
        // before activation triggers it.
        go.SetActive(false);
        T c = go.AddComponent<T>();
        if (setup != null) setup(c);
        go.SetActive(true);
        return c;
    }

    static MeshRenderer Mesh(GameObject parent, string path)
    {
        MeshRenderer r = Add<MeshRenderer>(parent, path);
        // The material is named after the path itself, e.g. "Room/Walls".
        r.sharedMaterial = SceneKit.Mat(path);
        return r;
    }

    static GameObject Prefab(string name) { return SceneKit.Make(prefabs, name); }

    static GameObject Fx(string name)
    {
        // Made under the inactive Prefabs root, so each effect is an inactive template rather than
        // a live particle system.
        return SceneKit.Add<ParticleSystem>(prefabs, name).gameObject;
    }

    // Every named field of c gets its own blank effect prefab.
    static void Fxs(Component c, params string[] fields)
    {
        // Fields are set by name through SceneKit. Each one gets a distinct effect named after the
        // field.
        foreach (string f in fields) SceneKit.Set(c, f, Fx(f));
    }

    // An obstacle: layer 11 with a sphere collider; its tag names what killed the player.
    static GameObject Hit(GameObject go, float radius, string tag)
    {
        // Layer 11 is the same layer the reticle's mask 1 << 11 selects in Props.
        go.layer = 11;
        go.tag = tag;
        go.AddComponent<SphereCollider>().radius = radius;
        return go;
    }

    public static void Build()
    {
        // Kept inactive, so templates built under it do not run their own Awake or Update.
        prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);

        Root<GameController>("GameController");
        // One clip per soundsList name in enum order, so the clip at index i is named after the
        // i-th name.
        Root<Sound_Manager_Script>("SoundManager", s => s.clips = Enum.GetNames(typeof(soundsList)).Select(SceneKit.Clip).ToArray());
        Root<VRManager>("VRManager");
        // A null parent builds the whole path from the scene root.
        Add<GvrTrackedController>(null, "Head/CameraRig/ControllerPointer");
        CameraFollow follow = CameraRig();
        Root<GameStateManager>("GameStateManager");
        Root<LevelManager>("LevelManager", m => m.levels = Levels());
        Root<Shashkas>("Shashkas", s =>
        {
            Fxs(s, "balloonExplosion", "balloonExplosionDestroyer", "birdExplosion", "birdExplosionDestroyer", "missionCompletedStart",
                "spark", "laserExplosion", "timeWarperExplosion");
            s.goldMaterial = SceneKit.Mat("gold");
        });
        Root<Powerups_Controller>("Powerups_Controller", p => Fxs(p, "destroyerVFX", "magnetismVFX", "godVFX", "powerupCollectionVFX"));

        GameObject sp = Go(null, "currentSP");
        foreach (string c in new[] { "child", "wantedChild", "offset" }) Go(sp, c);
        Go(null, "RandomizerGroup/rotateGroup/point");
        Go(null, "NonUIHUDGroup/ExtraHUDItems");
        new GameObject("Patches");
        Transform endingPortal = Go(null, "EndingPortalGroup").transform;
        Mesh(endingPortal.gameObject, "Portal");
        // The portal is deactivated after its mesh is built, and is handed to both the elements
        // generator and the witch.
        endingPortal.gameObject.SetActive(false);
        Mesh(Go(null, "Platform_End", 0f, 40f, 900f), "platform");

        // Track must run before Props, which looks up Patch_3 under Prefabs to place the tower and
        // the catapult.
        Track();
        Elements(endingPortal);
        CuteWitch witch = Witch(endingPortal);
        LevelController level = Root<LevelController>("LevelController", l =>
        {
            l.collectedParticlePrefab = Fx("CollectedParticles");
            // One character prefab per Characters entry, Character_1 to Character_6.
            l.characters = Enumerable.Range(0, Characters.Length).Select(Character).ToArray();
        });
        // These two components get no setup before their Awake.
        level.gameObject.AddComponent<DailyBonus>();
        level.gameObject.AddComponent<NotificationsManager>();
        // Assigned after LevelController's Root has activated it, so its Awake runs without
        // witchGroup.
        level.witchGroup = witch.gameObject;
        Player();
        Props(); // before the menus, so that Tut1_Script finds its own "Stars" first
        SceneMenus.Build();
        // The room is built after the menus, and its object is handed to LevelController only
        // afterwards.
        level.roomGroup = RoomGroup(follow.transform);

        GameObject tutorial = new GameObject("TutorialGvr");
        tutorial.AddComponent<TutorialGvr>();
        // The tutorial arrow exists but starts hidden.
        Mesh(tutorial, "Arrow").gameObject.SetActive(false);
    }

    static CameraFollow CameraRig()
    {
        CameraFollow follow = Root<CameraFollow>("CameraFollow");
        follow.transform.position = new Vector3(63.5f, 43f, 111.5f);
        follow.transform.rotation = Quaternion.Euler(-9.1f, -160f, 0.6f);
        GameObject cam = Go(follow.gameObject, "Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        // The blur effect is present but off.
        cam.AddComponent<Blur>().enabled = false;
        Mesh(cam, "WhiteFlash");
        // camPositions holds the two empties RoomStart and RoomEnd.
        follow.camPositions = Go(follow.gameObject, "CamPositions");
        Go(follow.camPositions, "RoomStart");
        Go(follow.camPositions, "RoomEnd");
        return follow;
    }

    // 25 levels: the tutorial, 23 growing levels that add element types and difficulty, and the test level (24).
    static LevelManager.Level[] Levels()
    {
        El[][] sets =
        {
            new[] { El.Stars },
            new[] { El.Stars, El.Balloons },
            new[] { El.Stars, El.Laser },
            new[] { El.Stars, El.Laser, El.Bird },
            new[] { El.Stars, El.Laser, El.Bird, El.Balloons },
            new[] { El.Stars, El.Laser, El.Bird, El.Balloons, El.TimeWarper },
            (El[])Enum.GetValues(typeof(El))
        };
        var levels = new LevelManager.Level[25];
        for (int i = 0; i < levels.Length; i++)
        {
            // Levels 0 to 5 use the matching set, and every level from 6 on uses all element
            // types. Level 0 has stars only, and level 3 has stars, laser and bird.
            El[] allowed = sets[Math.Min(i, sets.Length - 1)];
            // Difficulty climbs linearly from 0.1 at level 0 to 1.0 at level 23; level 10 gets 0.1
            // + 0.9 * 10 / 23 ≈ 0.49. Test level 24 is fixed at 0.5.
            float difficulty = i == 24 ? 0.5f : 0.1f + 0.9f * i / 23f;
            // Distance is 600 at level 0 and 2325 at level 23, and level 24 repeats 2325.
            // patchIndex uses integer division: levels 0–7 go to patch 0, 8–15 to 1 and 16–23 to
            // 2. Level 24 gives 72 / 24 % 3 = 0. Every allowed element shares the level's single
            // difficulty.
            levels[i] = new LevelManager.Level
            {
                distance = 600f + 75f * Math.Min(i, 23),
                allowedElements = allowed,
                elementDifficulties = allowed.Select(a => difficulty).ToArray(),
                patchIndex = i * PatchCount / 24 % PatchCount,
                isTutorial = i == 0
            };
        }
        return levels;
    }

    // Patch_<n> and its splines Spline_<n>_<E|M|H> (children = control points) are prefabs; the day/night settings
    // of patch n use the scene's Environment/Clouds_<n> and Environment/Section_<n>.
    static void Track()
    {
        // Environment holds the Section_n and Clouds_n objects the day/night settings point at.
        GameObject env = new GameObject("Environment");
        // The setup lambda runs inside Root before it returns, so this array is full when
        // DayNightCycle receives it.
        var settings = new DayNightCycle.PatchProperties[PatchCount];
        Root<PatchMaker>("PatchMaker", pm =>
        {
            pm.patchesList = new Transform[PatchCount];
            pm.splinesList = new Transform[PatchCount * 3];
            pm.worldNumbers = new int[PatchCount];
            pm.skyboxes = new Material[PatchCount];
            pm.fogColors = new Color[PatchCount];
            pm.fogValues = new float[PatchCount];
            for (int p = 0; p < PatchCount; p++)
            {
                string n = (p + 1).ToString();
                GameObject patch = Prefab("Patch_" + n);
                Mesh(patch, "Terrain");
                pm.patchesList[p] = patch.transform;
                // Patches 1 and 2 are world 1, and patch 3 is world 2.
                pm.worldNumbers[p] = p < 2 ? 1 : 2;
                pm.skyboxes[p] = SceneKit.Mat("Sky_" + n);
                // Fog goes from white toward blue in thirds: p = 0 is white, p = 2 is two thirds
                // of the way, and it never reaches pure blue.
                pm.fogColors[p] = Color.Lerp(Color.white, Color.blue, p / 3f);
                pm.fogValues[p] = 0.01f;
                for (int d = 0; d < 3; d++)
                {
                    // 11 points 80 apart: about 800 long, bending more for the harder splines.
                    GameObject spline = Prefab("Spline_" + n + "_" + Difficulty[d]);
                    // Bend is 6, 12 and 18 for E, M and H.
                    float bend = 6f * (d + 1);
                    for (int i = 0; i <= 10; i++)
                        Go(spline, "p" + i, bend * Mathf.Sin(i * 0.8f + p), 40f + bend * 0.5f * Mathf.Cos(i * 0.6f + p), i * 80f);
                    pm.splinesList[p * 3 + d] = spline.transform;
                }
                SetCombinedShaderSettings section = Add<SetCombinedShaderSettings>(env, "Section_" + n);
                Mesh(section.gameObject, "Mesh");
                settings[p] = new DayNightCycle.PatchProperties
                {
                    cloud = Mesh(env, "Clouds_" + n),
                    section = section,
                    timeSettings = new[] { Color.white, new Color(1f, 0.8f, 0.6f), new Color(0.4f, 0.4f, 0.7f) }.Select((c, t) =>
                        new DayNightCycle.TimeSettings
                        {
                            tint = c, intensity = 1f - 0.3f * t, cloud = SceneKit.Mat("Cloud_" + n + "_" + t), playerTint = c,
                            fogSettings = new DayNightCycle.FogSettings { enabled = t > 0, color = c, start = 50f, end = 400f }
                        }).ToArray()
                };
            }
        });
        Root<DayNightCycle>("DayNightCycle", d => d.patches = settings);
    }

    // The element generators in ElementType order, the powerup and tutorial generators, and their prefabs.
    static void Elements(Transform endingPortal)
    {
        // The star and barrel templates are shared by several patterns and the tutorial generator.
        GameObject star = Star(prefabs), barrel = Barrel(prefabs);
        Root<ElementsGenerator>("ElementsGenerator", eg =>
        {
            GameObject g = eg.gameObject;
            eg.endingPortalGroup = endingPortal;
            // Six weights that sum to 1.0, written in the same order as eg.generators below, e.g.
            // 0.3 with the stars generator.
            float[] weights = { 0.25f, 0.2f, 0.3f, 0.1f, 0.1f, 0.05f };
            eg.elementProperties = weights.Select(w => new ElementsGenerator.ElementProperties { probability = w, difficulty = 0.5f }).ToArray();

            LaserGenerator laser = Add<LaserGenerator>(g, "LaserGenerator");
            laser.go = Laser(prefabs);
            laser.maxCount = 3;
            laser.minMaxSpacing = new Vector2(40f, 20f);
            laser.minMaxSpeed = new Vector2(20f, 90f);

            BirdGenerator bird = Add<BirdGenerator>(g, "BirdGenerator");
            bird.go = BirdPrefab();
            bird.minMaxSpacing = new Vector2(20f, 8f);
            bird.minMaxCount = new Vector2(2f, 6f);
            bird.minMaxSpeed = new Vector2(0.5f, 1f);

            Generator stars = Add<Generator>(g, "StarsGenerator");
            stars.generateFromPattern = true;
            stars.patterns = new[]
            {
                MakePattern("StarsLine", star, true, new Vector2(6, 10), new Vector2(5, 4), Vector2.zero),
                MakePattern("StarsSpiral", star, true, new Vector2(8, 12), new Vector2(4, 3), new Vector2(0f, 2.5f)),
                MakePattern("StarsZigzag", star, true, new Vector2(8, 12), new Vector2(4, 3), Vector2.zero)
            };
            // The spiral turns 30 degrees per step, and the zigzag shifts 1.5 in x per step.
            stars.patterns[1].GetComponent<Pattern>().angleDelta = 30f;
            Pattern zigzag = stars.patterns[2].GetComponent<Pattern>();
            zigzag.increment = true;
            zigzag.xDelta = 1.5f;

            RingGenerator spells = Add<RingGenerator>(g, "SpellGenerator");
            spells.minMaxSpacing = new Vector2(60f, 30f);
            spells.minMaxCount = new Vector2(1f, 3f);

            Generator barrels = Add<Generator>(g, "BarrelGenerator");
            barrels.generateFromPattern = true;
            // One barrel at each corner, ±3 in x and y.
            barrels.patterns = new[] { MakePattern("BarrelsCorners", barrel, false, new Vector2(2, 4), new Vector2(14, 8),
                new Vector2(3f, 3f), new Vector2(-3f, 3f), new Vector2(3f, -3f), new Vector2(-3f, -3f)) };

            Generator moving = Add<Generator>(g, "MovingBarrelGenerator");
            moving.generateFromPattern = true;
            moving.patterns = new[] { MakePattern("BarrelsMoving", barrel, false, new Vector2(3, 6), new Vector2(14, 8), Vector2.zero) };
            // Moving barrels sweep from x = −3 to 3 and loop.
            Pattern m = moving.patterns[0].GetComponent<Pattern>();
            m.movement = m.loop = true;
            m.startPos = new Vector3(-3f, 0f, 0f);
            m.endPos = new Vector3(3f, 0f, 0f);
            m.minMaxDuration = new Vector2(2.5f, 1.2f);
            m.duration = 2f;

            // This order must stay aligned with the weights above.
            eg.generators = new Generator[] { laser, bird, stars, spells, barrels, moving };
            eg.powerupGenerator = Add<PowerupGenerator>(g, "PowerupGenerator");
            eg.powerupGenerator.powerups = new[]
            {
                Pickup<Magnetism_PU>("Magnetism"), Pickup<Destroyer_PU>("Destroyer"), Pickup<God_PU>("God"),
                Pickup<TimeSlow_PU>("TimeSlow"), Pickup<DailyBonus_PU>("DailyBonus")
            };
            eg.tutorialGenerator = Add<StarGenerator>(g, "TutorialGenerator");
            // The tutorial stars reuse the star template, placed 5 apart.
            eg.tutorialGenerator.go = star;
            eg.tutorialGenerator.spacing = 5f;
        });
    }

    static GameObject MakePattern(string name, GameObject element, bool collectible, Vector2 iterations, Vector2 spaces, params Vector2[] nodes)
    {
        GameObject root = Prefab(name);
        Pattern p = root.AddComponent<Pattern>();
        p.go = element;
        p.collectible = collectible;
        p.minMaxIterations = iterations;
        p.minMaxSpaceIterations = spaces;
        // The starting values are the range minimums (x), so StarsLine starts with 6 iterations
        // spaced 5.
        p.iterations = (int)iterations.x;
        p.spaceBetweenIterations = spaces.x;
        p.blueprint = Go(root, "Blueprint").transform;
        // Each node becomes Blueprint/Node<i> at (x, y, 0). The line and zigzag patterns have a
        // single node at the origin.
        for (int i = 0; i < nodes.Length; i++) Go(root, "Blueprint/Node" + i, nodes[i].x, nodes[i].y);
        return root;
    }

    // A star: ArtifactGroup with its Artifact (first child "visual").
    static GameObject Star(GameObject parent, string name = "ArtifactGroup")
    {
        // The name parameter lets the tutorial stars be named Star0 to Star2.
        GameObject group = Go(parent, name);
        ArtifactGroup ag = group.AddComponent<ArtifactGroup>();
        GameObject art = Go(group, "Artifact");
        Artifact a = art.AddComponent<Artifact>();
        Mesh(art, "visual");
        a.starsCollectionParticlesGameObject = Fx("StarCollection");
        a.starsInsideParticlesGameObject = Fx("StarInside");
        ag.tex = SceneKit.Tex("artifact");
        ag.nguiTexture = Add<UITexture>(group, "Image");
        ag.vfx = Add<ParticleSystem>(group, "vfx");
        ag.startColor = Color.white;
        ag.endColor = new Color(1f, 0.9f, 0.2f);
        return group;
    }

    static GameObject Barrel(GameObject parent)
    {
        GameObject b = Hit(Go(parent, "Barrel"), 1f, "Barrel");
        b.AddComponent<FloatingBarrel>();
        Mesh(b, "vfx").gameObject.AddComponent<ParticleSystem>();
        Add<TrailRenderer>(b, "trail").sharedMaterial = SceneKit.Mat("trail");
        return b;
    }

    // A laser barrier: its beam (active once opened) carries the colliders along the line through the centre.
    static GameObject Laser(GameObject parent)
    {
        GameObject l = Go(parent, "Laser");
        LaserElement le = l.AddComponent<LaserElement>();
        le.start = Mesh(l, "start").transform;
        le.end = Mesh(l, "end").transform;
        le.beam = Add<LineRenderer>(l, "beam");
        le.beam.sharedMaterial = SceneKit.Mat("beam");
        le.offshootbolts = Add<ParticleSystem>(l, "bolts").gameObject;
        // Nine hit spheres of radius 0.6 run along the beam's local Y from −5 (hit0) to 5 (hit8)
        // in steps of 1.25. Being children of the beam, they go active with it.
        for (int i = -4; i <= 4; i++) Hit(Go(le.beam.gameObject, "hit" + (i + 4), 0f, i * 1.25f), 0.6f, "Laser");
        return l;
    }

    static GameObject BirdPrefab()
    {
        GameObject b = Hit(Prefab("Bird"), 0.8f, "Bird");
        b.AddComponent<Bird>();
        Add<Animator>(b, "bird");
        Mesh(b, "bird/body");
        return b;
    }

    static GameObject Spell(string name, float radius)
    {
        GameObject s = Hit(Prefab(name), radius, "Spell");
        // A spell is an obstacle tagged "Spell" and also carries a TimeWarper of speed 10.
        s.AddComponent<TimeWarper>().speed = 10f;
        Add<ParticleSystem>(s, "visual");
        return s;
    }

    static GameObject Pickup<T>(string name) where T : Component
    {
        GameObject p = Prefab(name);
        p.AddComponent<T>();
        Mesh(p, "visual");
        Mesh(p, "visual/glow");
        return p;
    }

    static CuteWitch Witch(Transform endingPortal)
    {
        CuteWitch w = Root<CuteWitch>("WitchGroup", c =>
        {
            c.timeWarper = Spell("Spell", 0.7f).transform;
            c.ringSpell = Spell("RingSpell", 1f).transform;
            c.portalParticles = Fx("PortalParticles");
            c.endingPortalGroup = endingPortal;
            c.artifactImage = Fx("ArtifactImage");
            c.artifactVfx = Go(c.gameObject, "ArtifactVFX").transform;
        });
        Add<Animator>(w.gameObject, "witch_anims");
        Mesh(w.gameObject, "witch_anims/body");
        return w;
    }

    // A flying character for the player's "visual": PlayerCharacter, its animator, ragdoll root and effects.
    static GameObject Character(int i)
    {
        GameObject c = Prefab("Character_" + (i + 1));
        c.AddComponent<Animator>();
        PlayerCharacter pc = c.AddComponent<PlayerCharacter>();
        pc.characterType = Characters[i];
        // Setting a component's name renames its GameObject, so Character_1 becomes "nito".
        pc.name = pc.characterType.ToString();
        pc.fbxRoot = Go(c, "fbx").transform;
        GameObject rig = Go(c, "fbx/rig");
        // The rig gets a kinematic body and a trigger sphere.
        rig.AddComponent<Rigidbody>().isKinematic = true;
        rig.AddComponent<SphereCollider>().isTrigger = true;
        pc.rigRoot = rig.transform;
        pc.animator = c.GetComponent<Animator>();
        pc.renderers = new Renderer[] { Mesh(c, "body") };
        // Keeps the body's starting material alongside its renderer.
        pc.originalMaterials = new[] { pc.renderers[0].sharedMaterial };
        pc.handTrailRenderers = new[] { Add<TrailRenderer>(rig, "hand_L"), Add<TrailRenderer>(rig, "hand_R") };
        pc.jetPackParticles = new[] { Add<ParticleSystem>(c, "jetpack_fx") };
        pc.reflectionProbe = Add<ReflectionProbe>(c, "probe");
        pc.reflectionProbe.enabled = false;
        pc.colliderRadius = 0.6f;
        pc.forceMultiplier = 2000f;
        return c;
    }

    static void Player()
    {
        // The player starts at height 40, the base height of the spline points.
        GameObject player = Go(null, "StaticGOs/Player", 0f, 40f, 0f);
        player.layer = 8;
        player.AddComponent<Rigidbody>().useGravity = false;
        player.AddComponent<SphereCollider>().radius = 0.6f;
        Go(player, "visual");
        PlayerController pc = player.AddComponent<PlayerController>();
        pc.trailVfx = Add<ParticleSystem>(player, "trail");
        pc.poofPrefab = Fx("Poof");
        pc.ragdollPhysicsMaterial = new PhysicMaterial();
        pc.splineSpeed = SplineSpeed;
        pc.sensitivity = 1.5f;
        player.AddComponent<Input_Script>();
        player.AddComponent<CurrentPath>().currentPath = new List<Vector3>();
    }

    // RoomGroup: the opening room scene (Room) with the room witch, the room character and the portal point.
    static GameObject RoomGroup(Transform camera)
    {
        // One room character per Characters entry, RoomCharacter_1 to RoomCharacter_6, each
        // playing "idle".
        GameObject[] roomChars = Enumerable.Range(1, Characters.Length).Select(i =>
        {
            GameObject c = Prefab("RoomCharacter_" + i);
            c.AddComponent<Animator>().Play("idle");
            Mesh(c, "body");
            return c;
        }).ToArray();
        Room room = Root<Room>("RoomGroup", r =>
        {
            GameObject g = r.gameObject;
            r.transform.position = new Vector3(60f, 40f, 100f);
            Add<Animator>(g, "RoomWitch/witch_anims");
            Go(g, "RoomPlayer", 0f, 0f, 2f);
            Go(g, "RoomPortalPosition", -4f, 1.5f, -2f);
            roomLightFlash flash = Add<roomLightFlash>(g, "Room");
            flash.materialsToFlash = new[] { Mesh(g, "Room/Walls").sharedMaterial };
            // The flash rises from 0 to a peak of 1 at 0.5 and fades back to 0 at 5.
            flash.flashAnimationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(5f, 0f));
            flash.flashColor = Color.white;
            flash.initalColor = Color.gray;
            r.witchStartPoint = Go(g, "WitchStartPoint", 2f, 0f, -1f).transform;
            r.wandSpawnPoint = Go(g, "WitchStartPoint/Wand", 0f, 1.5f, 0.5f).transform;
            r.witchPouch = Mesh(g, "RoomWitch/Pouch").gameObject;
            // The pouch and the hand artifact start hidden.
            r.witchPouch.SetActive(false);
            r.groundArtifacts = Go(g, "GroundArtifacts");
            r.groundArtifact = Mesh(r.groundArtifacts, "Artifact").gameObject;
            r.handArtifact = Mesh(g, "RoomPlayer/HandArtifact").gameObject;
            r.handArtifact.SetActive(false);
            r.roomPortal = Fx("RoomPortal");
            r.portalCreation = Fx("PortalCreation");
            r.witchPoof = Fx("WitchPoof");
            r.roomCharacters = roomChars;
            r.cameraTransform = camera;
            r.enableRoomSequence = true;
        });
        return room.gameObject;
    }

    // Props/<T>, inactive, with a blank mesh at each of the paths.
    static T Prop<T>(params string[] meshes) where T : Component
    {
        // Named after the type and deactivated before the component is added, so its Awake waits
        // for the final loop in Props.
        GameObject go = Go(props, typeof(T).Name);
        go.SetActive(false);
        foreach (string m in meshes) Mesh(go, m);
        return go.AddComponent<T>();
    }

    // Placeholders for the scenery and helper scripts, each with the children and values it reads, made inactive and
    // switched on at the end: they sit below the track's start (the ones with colliders apart).
    // Props/Tut1_Script stays off (the old tutorial moves Platform_End and resets the stars): activate it to run it.
    static void Props()
    {
        props = new GameObject("Props");
        // The arrow template lives under the inactive Prefabs root, tagged "Arrow" on obstacle
        // layer 11.
        GameObject arrow = Hit(Prefab("TowerArrow"), 0.5f, "Arrow");
        arrow.AddComponent<Rigidbody>().useGravity = false;
        arrow.AddComponent<AudioSource>().clip = SceneKit.Clip("arrow_woosh");
        arrow.AddComponent<TowerArrow>().explosionParticles = Fx("ArrowExplosion");
        Mesh(arrow, "arrow");
        Tower tower = Prop<Tower>("FiringPointGroup/FiringPoint", "ArrowsGroup");
        tower.arrowGO = arrow;
        tower.homingFactor = 0.3f;

        Prop<Catapult>();
        Stone<CatapultStone>(props).transform.localPosition = new Vector3(-30f, 0f, 0f);
        Catapult_new catapult = Prop<Catapult_new>("Catapult_Anim/root/rotatejoint/Chamcha");
        catapult.stonePrefab = Stone<CatapultStone_new>(prefabs);
        catapult.transform.Find("Catapult_Anim").gameObject.AddComponent<Animator>().Play("downidle");
        // The tower and the catapult stand in the third patch, beside its splines, facing the oncoming player.
        Transform patch = prefabs.transform.Find("Patch_3");
        foreach (Component c in new Component[] { tower, catapult })
        {
            // Once reparented out of props, the final activation loop no longer reaches them, so
            // they are switched on here. In patch space the tower stands at (45, 0, 250) and the
            // catapult at (−45, 0, 300).
            c.transform.SetParent(patch, false);
            c.transform.localPosition = new Vector3(c == tower ? 45f : -45f, 0f, c == tower ? 250f : 300f);
            c.gameObject.SetActive(true);
        }

        Prop<Zeppelin>("Visual_Group/Zeppelin/Rotor", "Path/p1", "Path/p2", "Path/p3", "Path/p4");
        Prop<Windmill>("Blades").minMaxSpeed = new Vector2(20f, 40f);
        Prop<CircularSaw>("Saw");
        Prop<ChandelierMovement>("Chandelier");
        Prop<SharkJumping>("MoveGroup");
        Add<ParticleSystem>(Prop<RandomPlay>().gameObject, "Particles");
        Prop<DestinationArrow>("Arrow_Visual_Group/arrow");
        Add<Animator>(Prop<BridgeFalling>("triggerCenter").gameObject, "mesh");
        Prop<Billboard>("Board");
        Prop<ScaleWithPerspective>("Sprite");
        Prop<RiverReflection>("CameraReflection", "ProjectorReflection", "PlayerForward");
        WindTunnel wind = Prop<WindTunnel>("pt1", "fan");
        wind.transform.localScale = new Vector3(4f, 10f, 4f);
        Go(wind.gameObject, "pt2", 0f, 1f).AddComponent<ParticleSystem>();

        CrossSection cs = Prop<CrossSection>("Element");
        cs.pingPong = true;
        cs.end = new Vector3(6f, 0f, 0f);
        // The only moving element is its first child, the "Element" mesh Prop made.
        cs.elements = new List<Transform> { cs.transform.GetChild(0) };
        ElementMove em = Prop<ElementMove>("Element");
        // Start, end and pivot are separate children of props, not of the ElementMove object.
        em.start = Go(props, "ElementMoveStart").transform;
        em.end = Go(props, "ElementMoveEnd", 6f).transform;
        em.pivot = Go(props, "ElementMovePivot", 0f, 3f).transform;
        em.rotationAxis = Vector3.forward;
        em.lerpDuration = 2f;
        MyReticle reticle = Prop<MyReticle>("Laser");
        // 1 << 11 is 2048, selecting layer 11, the obstacle layer Hit assigns.
        reticle.layerMask = 1 << 11;
        // This finds the "Laser" mesh child that Prop created.
        reticle.laser = reticle.transform.Find("Laser").gameObject;
        Barrel(props).transform.localPosition = new Vector3(-40f, 0f, 0f);
        Laser(props).transform.localPosition = new Vector3(-50f, 0f, 0f);

        Tut1_Script tut = Prop<Tut1_Script>("ThumbsTappingGroup/ThumbsTapping/thumbPressed", "ThumbsTappingGroup/ThumbsTapping/thumbReleased",
            "ArrowGroup/arrow", "ThumbsUpDown/thumbUp", "ThumbsUpDown/thumbDown");
        Go(tut.gameObject, "tutPlayerTransformGroup");
        Go(tut.gameObject, "Stars");
        // Three stars at x = −2, 0 and 2.
        for (int i = 0; i < 3; i++) Star(Go(tut.gameObject, "TutStars"), "Star" + i).transform.localPosition = new Vector3(i * 2f - 2f, 0f, 0f);
        Add<UITexture>(null, "UI Root/TutGroup/blackness");

        ObjectHandler pool = Prop<ObjectHandler>();
        // The pool's fields are set by name through SceneKit.
        SceneKit.Set(pool, "gos", new[] { Mesh(prefabs, "Square").gameObject, Mesh(prefabs, "Sphere").gameObject });
        SceneKit.Set(pool, "numberstospawn", 20);
        Prop<CustomCamMovement>();
        // Activates every direct child of props except Tut1_Script.
        foreach (Transform t in props.transform) t.gameObject.SetActive(t.name != "Tut1_Script");
    }

    static GameObject Stone<T>(GameObject parent) where T : Component
    {
        // Named after the stone type and tagged "Stone".
        GameObject s = Hit(Go(parent, typeof(T).Name), 1f, "Stone");
        s.AddComponent<Rigidbody>().useGravity = false;
        s.AddComponent<AudioSource>().clip = SceneKit.Clip("stone_woosh");
        Add<ParticleSystem>(s, "catapult_stone/catapult_particles");
        Mesh(s, "catapult_stone");
        Mesh(s, "Catapult_Arrow_Group/catapult_arrow");
        // T is generic, so its explosion field is set by name.
        SceneKit.Set(s.AddComponent<T>(), "explosionParticles", Fx("StoneExplosion"));
        return s;
    }
}
