// In the building scene: traffic (TraficFactory, PathTF, Follower), birds (AeroSimulator, ASAnchor,
// ASBird, ASFlightArea), scene effects (BlinkingNeons, BlinkingLayers, ProceduralHouses, SetActiveAtStart,
// SetVisibleAtStart, PlayAnimOnTrigger, Fader, ApplicationQuit), and the mistakes their code checks for.
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class CityLifeTests
	{
		private const string SCENE = "DrataNor_Diva";

		private static Transform Followers(string _strPath)
		{
			return HostRun.Find(_strPath + "/Followers").transform;
		}

		private static Follower First(Transform _trFollowers)
		{
			return _trFollowers.childCount > 0 ? _trFollowers.GetChild(0).GetComponentInChildren<Follower>() : null;
		}

		// The camera's idle (after 20 s without input) may fly to another zoom, which hides the traffic and the
		// surroundings: off for the long runs, once it has started
		private static void NoIdle()
		{
			HostRun.Find("CameraIdle").GetComponent<CameraIdle>().enabled = false;
		}

		[Fact]
		public void TraficPopsDrivesForksLoopsShuttlesAndLeavesAPathThatDoesNeither()
		{
			HostRun run = new HostRun(SCENE);
			NoIdle();
			Transform trAvenue = Followers("PathTF_Avenue"), trLoop = Followers("PathTF_Loop"), trShuttle = Followers("PathTF_Shuttle");
			run.Run("wait 8");
			// A model of the avenue's tags, in its container with its lead, drives east along the avenue (z = -30)
			Follower car = First(trAvenue);
			Assert.Contains(car.name, new[] { "Car_A(Clone)", "Car_B(Clone)", "Bus(Clone)" });
			Assert.Equal("Lead", car.transform.parent.GetChild(1).name);
			float fX = car.transform.position.x;
			run.Run("wait 1");
			Assert.InRange(car.transform.position.x - fX, 5f, 15f);
			Assert.Equal(-30f, car.transform.position.z, 1);

			// At its end the avenue (at most 4 vehicles) forks to the loop or the shuttle road
			Follower onLoop = null, onShuttle = null;
			for (int i = 0; i < 200 && (onLoop == null || onShuttle == null); i++)
			{
				run.Run("wait 1");
				Assert.InRange(trAvenue.childCount, 0, 4);
				onLoop = onLoop ?? First(trLoop);
				onShuttle = onShuttle ?? First(trShuttle);
			}
			// The loop goes on from its last waypoint (-60, -30) to its first (60, -30); the shuttle goes back and forth
			int iLoop = 0, iShuttle = 0;
			for (int i = 0; i < 240 && (iLoop < 2 || iShuttle < 3); i++)
			{
				run.Run("wait 0.5");
				Vector3 vL = onLoop.transform.position, vS = onShuttle.transform.position;
				if (iLoop == 0 ? vL.x < -55f && vL.z < -25f : iLoop == 1 && vL.x > 30f && vL.z < -25f)
					iLoop++;
				if (iShuttle % 2 == 0 ? vS.z > 20f : vS.x < 70f)
					iShuttle++;
			}
			Assert.Equal(2, iLoop);
			Assert.True(iShuttle >= 3);

			// A path that neither loops nor goes back and forth: its vehicles are removed at its end
			HostRun.Find("PathTF_Loop").GetComponent<PathTF>().m_eLoop = LOOP_TYPE.NONE;
			for (int i = 0; i < 60 && onLoop != null; i++)
				run.Run("wait 1");
			Assert.True(onLoop == null);
			Assert.True(onShuttle != null);
		}

		[Fact]
		public void TagAndModelListsFollowTheEditorCalls()
		{
			HostRun run = new HostRun(SCENE);
			Assert.Contains("=> Cars, Buses", run.Run("call TraficFactory TraficFactory.getAvailableTags"));
			// Rename, add (no current name), ignore an empty new name, remove
			string strOut = run.Run("call TraficFactory TraficFactory.updateTagName Buses Coaches",
				"call TraficFactory TraficFactory.updateTagName \"\" Trams",
				"call TraficFactory TraficFactory.updateTagName Cars \"\"",
				"call TraficFactory TraficFactory.getAvailableTags",
				"call TraficFactory TraficFactory.removeTagName Trams",
				"call TraficFactory TraficFactory.getAvailableTags");
			Assert.Contains("=> Cars, Coaches, Trams\n=> Cars, Coaches\n", strOut.Replace("\r", ""));

			// The Cars models (Car_A, Car_B): a weight set in the inspector counts once recalculated; updateList keeps
			// Car_B, drops Car_A with its weight, adds Bus, sorted by name
			TraficModels tm = HostRun.Find("TraficFactory").GetComponent<TraficFactory>().m_lstModels[0];
			tm.m_lstModels[0].m_iWeight = 3;
			Assert.Contains("=> 4", run.Run("call TraficFactory TraficFactory.m_lstModels.0.calculateOverallWeight",
				"call TraficFactory TraficFactory.m_lstModels.0.getOverallWeight"));
			Assert.Contains("=> 2", run.Run("call TraficFactory TraficFactory.m_lstModels.0.updateList Car_B,Bus",
				"call TraficFactory TraficFactory.m_lstModels.0.getOverallWeight"));

			// A tag group made in code, with a missing model: its weights count what it holds, and picks stay in it
			TraficModels tmTrams = new TraficModels("Trams", new GameObject[] { new GameObject("Tram"), null });
			for (int i = 0; i < 20; i++)
				Assert.Equal("Tram(Clone)", TraficFactory.getFollower(new System.Collections.Generic.List<TraficModels> { tmTrams }).name);
			Assert.Equal(new[] { "Bus", "Car_B" }, tm.m_lstModels.Select(m => m.m_goModel.name));
		}

		private static bool Landed(GameObject _goBird)
		{
			Animation anim = _goBird.GetComponent<Animation>();
			return !_goBird.transform.Find("Bird_Aile_L").GetComponent<Renderer>().enabled
				&& !_goBird.transform.Find("Bird_Aile_R").GetComponent<Renderer>().enabled && anim.isPlaying && anim.clip.name == "Bird_Idle";
		}

		private static bool At(GameObject _goBird, GameObject _goAnchor)
		{
			return Vector3.Distance(_goBird.transform.position, _goAnchor.transform.position) < 0.1f;
		}

		[Fact]
		public void BirdsSpawnAtAnchorsTakeOffWanderInTheirAreaAndLandOnAFreeAnchor()
		{
			HostRun run = new HostRun(SCENE, 0);
			GameObject goRoof = HostRun.Find("ASAnchor_Roof"), goLamp = HostRun.Find("ASAnchor_Lamp");
			// Made sure rather than likely (0.6 in the scene): the first bird of each anchor starts landed on it
			goRoof.GetComponent<ASAnchor>().m_fChancesToStayAtStart = goLamp.GetComponent<ASAnchor>().m_fChancesToStayAtStart = 1f;
			run.Run("frames 3");
			NoIdle();
			Transform trBirds = HostRun.Find("Birds").transform;
			Assert.Equal(4, trBirds.childCount);
			Assert.False(HostRun.Find("Bird_Pigeon").activeSelf);
			Assert.False(goRoof.GetComponent<Renderer>().enabled);
			Assert.False(HostRun.Find("ASFlightArea_Park").GetComponent<Renderer>().enabled);
			GameObject[] agoBirds = Enumerable.Range(0, 4).Select(i => trBirds.GetChild(i).gameObject).ToArray();
			GameObject goRoofBird = agoBirds.Single(b => Landed(b) && At(b, goRoof)), goLampBird = agoBirds.Single(b => Landed(b) && At(b, goLamp));
			Assert.Equal(2, agoBirds.Count(b => !Landed(b) && b.GetComponent<Animation>().clip.name == "Bird_Fly"));
			Assert.Empty(AeroSimulator.ms_lstAvailableAnchors);

			// The camera comes near the roof bird: it takes off (wings, flight animation) and frees its anchor
			Transform trCam = HostRun.Find("BuildingCamera").transform;
			Vector3 vCam = trCam.position;
			trCam.position = goRoof.transform.position + new Vector3(0f, 3f, 0f);
			run.Run("frames 1");
			trCam.position = vCam;
			Assert.False(Landed(goRoofBird));
			Assert.True(goRoofBird.transform.Find("Bird_Aile_L").GetComponent<Renderer>().enabled);
			Assert.Equal("Bird_Fly", goRoofBird.GetComponent<Animation>().clip.name);
			Assert.Equal(new[] { goRoof }, AeroSimulator.ms_lstAvailableAnchors);

			// The lamp bird takes off after its idle time; flying birds keep to their flight area (give or take a turn:
			// 5 m); the roof bird flies to a free anchor, claims it and lands there
			Transform trArea = HostRun.Find("ASFlightArea_Park").transform;
			bool bLampOff = false;
			for (int i = 0; i < 240 && !(bLampOff && Landed(goRoofBird)); i++)
			{
				run.Run("wait 0.5");
				bLampOff |= !Landed(goLampBird);
				foreach (GameObject goBird in agoBirds.Where(b => !Landed(b)))
				{
					Vector3 v = goBird.transform.position - trArea.position;
					Assert.InRange(v.y, -trArea.localScale.y / 2f - 5f, trArea.localScale.y / 2f + 5f);
					Assert.InRange(new Vector2(v.x, v.z).magnitude, 0f, trArea.localScale.x / 2f + 5f);
				}
			}
			Assert.True(bLampOff);
			Assert.True(Landed(goRoofBird));
			GameObject goAnchor = At(goRoofBird, goRoof) ? goRoof : goLamp;
			Assert.True(At(goRoofBird, goAnchor));
			Assert.DoesNotContain(goAnchor, AeroSimulator.ms_lstAvailableAnchors);
		}

		private static void AssertColor(Color _colExpected, Color _col)
		{
			Assert.Equal(_colExpected.r, _col.r, 2);
			Assert.Equal(_colExpected.g, _col.g, 2);
			Assert.Equal(_colExpected.b, _col.b, 2);
			Assert.Equal(_colExpected.a, _col.a, 2);
		}

		// The alpha of Fader's full-screen texture in the last frame's IMGUI calls, or -1 when it is not drawn.
		private static float FaderAlpha(HostRun _run)
		{
			Match m = Regex.Match(_run.Run("gui"), @"DrawTexture \(x:0\.00, y:0\.00, width:1024\.00, height:768\.00\) texture="""" 1x1 color=RGBA\(1\.000, 1\.000, 1\.000, ([0-9.]+)\)");
			return m.Success ? float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) : -1f;
		}

		[Fact]
		public void EffectsBlinkRecolourApplyStartFlagsAnimateOnTriggerFadeAndQuit()
		{
			HostRun run = new HostRun(SCENE);
			NoIdle();
			Assert.False(HostRun.Find("DayToNightTransitionBackground").activeSelf);
			GameObject goWatch = HostRun.Find("Watchbox_Zoom1");
			Assert.False(goWatch.GetComponent<Renderer>().enabled);
			Assert.False(goWatch.GetComponent<SetVisibleAtStart>().enabled);
			ProceduralHouses ph = HostRun.Find("ProceduralHouses").GetComponent<ProceduralHouses>();
			for (int i = 0; i < 6; i++)
			{
				Assert.Contains(HostRun.Find("House_" + i + "_Walls").GetComponent<Renderer>().sharedMaterial, new[] { ph.m_matMur1, ph.m_matMur2, ph.m_matMur3 });
				Assert.Contains(HostRun.Find("House_" + i + "_Roof").GetComponent<Renderer>().sharedMaterial, new[] { ph.m_matToit1, ph.m_matToit2, ph.m_matToit3 });
			}

			Animation animGate = HostRun.Find("Gate").GetComponent<Animation>();
			Assert.False(animGate.isPlaying);

			// BlinkingNeons (3 colours, each held 1.5 s then blended into the next in 0.5 s; 6 s a round)
			Renderer rendNeon = HostRun.Find("NeonSign").GetComponent<Renderer>();
			Color[] acol = rendNeon.GetComponent<BlinkingNeons>().m_caColors;
			AssertColor(acol[0], rendNeon.material.color);
			run.Run("frames 51");
			AssertColor(new Color(acol[0].r * 0.4f + acol[1].r * 0.6f, acol[0].g * 0.4f + acol[1].g * 0.6f, acol[0].b * 0.4f + acol[1].b * 0.6f), rendNeon.material.color);
			run.Run("frames 21");
			AssertColor(acol[1], rendNeon.material.color);
			run.Run("frames 120");
			AssertColor(acol[0], rendNeon.material.color);

			// PlayAnimOnTrigger: the first vehicle through the gate's trigger opens it
			run.Run("wait 8");
			Assert.True(animGate.isPlaying);
			Assert.Equal("Gate_Open", animGate.clip.name);

			// BlinkingLayers: the shown layers' alpha swings between the end and start colours' (0.35 to 0.75)
			run.Run("ui ZoomButton(Clone)#2", "wait 4", "ui PanelUnAppart(Clone)#1", "wait 2");
			Renderer rendLayer = HostRun.Find("Layer_1_3_1_A").GetComponent<Renderer>();
			float fMin = 1f, fMax = 0f;
			for (int i = 0; i < 30; i++)
			{
				run.Run("frames 2");
				fMin = Mathf.Min(fMin, rendLayer.material.color.a);
				fMax = Mathf.Max(fMax, rendLayer.material.color.a);
			}
			Assert.InRange(fMin, 0.34f, 0.45f);
			Assert.InRange(fMax, 0.65f, 0.76f);

			// Fader: to black over its second, then back
			run.Run("call Fader Fader.fadeToBlack", "wait 0.5");
			Assert.InRange(FaderAlpha(run), 0.45f, 0.6f);
			run.Run("wait 1");
			Assert.Equal(1f, FaderAlpha(run), 2);
			run.Run("call Fader Fader.fadeToLight", "wait 0.5");
			Assert.InRange(FaderAlpha(run), 0.4f, 0.55f);
			run.Run("wait 1");
			Assert.Equal(-1f, FaderAlpha(run));

			// ApplicationQuit (menu scene): Escape quits
			run = new HostRun("Menu");
			Assert.DoesNotContain("quit", run.Run("key Space"));
			Assert.Contains("quit", run.Run("key Escape"));
		}

		[Fact]
		public void APathWithNoTagsPopsNothingAnAnchorWithNoAreaTakesTheNearestAndNoAreaTurnsBirdsOff()
		{
			// A path meant to pop vehicles but with no tags: a warning at start, nothing pops
			HostRun run = new HostRun(SCENE, 0);
			HostRun.Find("PathTF_Avenue").GetComponent<PathTF>().m_lstTags.Clear();
			Assert.Contains("warning: PathTF.cs (Start) on gameobject 'PathTF_Avenue' : It seems that you are willing to pop units on this path but there is not unit tags assigned. This path won't pop anything.",
				run.Run("wait 10"));
			Assert.Equal(0, Followers("PathTF_Avenue").childCount);

			// An anchor with no flight area takes the nearest one, and spawns its birds
			run = new HostRun(SCENE, 0);
			ASAnchor anLamp = HostRun.Find("ASAnchor_Lamp").GetComponent<ASAnchor>();
			anLamp.m_goLinkedFlightArea = null;
			run.Run("frames 3");
			Assert.Same(HostRun.Find("ASFlightArea_Park"), anLamp.m_goLinkedFlightArea);
			Assert.Equal(4, HostRun.Find("Birds").transform.childCount);

			// With another flight area nearer the lamp, the lamp's birds keep the area their anchor links them to
			run = new HostRun(SCENE, 0);
			GameObject goPark = HostRun.Find("ASFlightArea_Park");
			UnityEngine.Object.Instantiate(goPark).transform.position = HostRun.Find("ASAnchor_Lamp").transform.position;
			run.Run("frames 3");
			FieldInfo fiArea = typeof(ASBird).GetField("m_goFlightArea", BindingFlags.NonPublic | BindingFlags.Instance);
			foreach (ASBird bird in HostRun.Find("Birds").GetComponentsInChildren<ASBird>())
				Assert.Same(goPark, fiArea.GetValue(bird));

			// No flight area at all: an error, and the module turns itself, its anchors and prefabs off; no bird
			run = new HostRun(SCENE, 0);
			HostRun.Find("ASFlightArea_Park").SetActive(false);
			Assert.Contains("error: AeroSimulator.cs (Start) on gameobject 'AeroSimulator' : There is no Flight Area.", run.Run("frames 3"));
			Assert.False(HostRun.Find("AeroSimulator").activeSelf);
			Assert.False(HostRun.Find("ASAnchor_Roof").activeSelf);
			Assert.False(HostRun.Find("Bird_Pigeon").activeSelf);
			Assert.Equal(0, HostRun.Find("Birds").transform.childCount);
		}
	}
}
