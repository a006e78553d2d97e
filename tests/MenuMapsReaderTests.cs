// Through the host: the Maps scene (MapManager, NextMapOnClick, MapPoiDot/MapPoiClose,
// ClickablePlane/ClickableTarget, PlaneSlider), the Menu scene (MenuButton, MenuAnimatedBackground,
// returnMenuButton) and the Gallery scene (documentReader), with their error paths.
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MenuMapsReaderTests
	{
		// The Maps scene as at the program's start: MapManager keeps its fade in statics across
		// scene loads, so an earlier test's fade would go on.
		private static HostRun Maps(int _iFrames = 3)
		{
			typeof(MapManager).GetField("ms_bIsFading", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			return new HostRun("Maps", _iFrames);
		}

		private static bool Active(string _strName)
		{
			return HostRun.Find(_strName).activeSelf;
		}

		private static float Alpha(string _strName)
		{
			return HostRun.Find(_strName).GetComponent<Renderer>().material.color.a;
		}

		[Fact]
		public void MapManagerFadesFromMapToMapAndLeavesPastEitherEnd()
		{
			HostRun run = Maps();
			MapManager mm = HostRun.Find("MapManager").GetComponent<MapManager>();
			Transform cam = HostRun.Find("MainCamera").transform;
			Assert.True(Active("Map01") && !Active("Map02") && !Active("Map03"));
			Assert.True(Active("BtnMenu") && !Active("BtnPrevious"));

			// Next: the fader covers the screen while the camera dives, the maps swap at full cover.
			run.Run("clickon NextMapArrow", "frames 5");
			Assert.InRange(mm.m_colFader.a, 0.1f, 0.6f);
			Assert.InRange(cam.position.y, 9.0f, 9.9f);
			Assert.True(Active("Map01"));
			Assert.Contains(run.Run("gui").Split('\n'), l => l.StartsWith("DrawTexture (x:0.00, y:0.00, width:1024.00, height:768.00)"));
			run.Run("wait 0.7");
			Assert.True(!Active("Map01") && Active("Map02"));
			Assert.Equal(10.0f, cam.position.y, 2);
			Assert.InRange(mm.m_colFader.a, 0.1f, 0.9f);
			Assert.True(Active("BtnPrevious") && !Active("BtnMenu"));
			run.Run("wait 0.5");
			Assert.Equal(0.0f, mm.m_colFader.a, 2);
			Assert.DoesNotContain("DrawTexture", run.Run("gui"));

			// Last, previous, first.
			run.Run("ui BtnLastMap", "wait 1.2");
			Assert.True(Active("Map03") && !Active("Map02"));
			run.Run("ui BtnPrevious", "wait 1.2");
			Assert.True(Active("Map02") && !Active("Map03"));
			run.Run("call - MapManager.gotoFirstMap False", "wait 1.2");
			Assert.True(Active("Map01") && !Active("Map02") && Active("BtnMenu"));

			// Before the first map: the previous scene; past the last: the next one.
			Assert.Contains("scene: Menu", run.Run("ui BtnMenu", "wait 0.6"));
			run = Maps();
			run.Run("ui BtnLastMap", "wait 1.2");
			Assert.DoesNotContain("scene:", run.Run("clickon NextMapArrow", "frames 10"));
			Assert.Contains("scene: DrataNor_Diva", run.Run("frames 10"));
			// A Maps scene loaded after that starts on its first map
			run = new HostRun("Maps");
			Assert.True(Active("Map01") && !Active("Map03"));
		}

		[Fact]
		public void PoiDotZoneAndSliderWorkOnTheirMaps()
		{
			HostRun run = Maps();
			Assert.False(Active("POI01"));
			run.Run("clickon POIDot01");
			Assert.True(Active("POI01"));
			run.Run("clickon POIClose");
			Assert.False(Active("POI01"));

			// A drag pans the map, never letting its edges inside the screen's (10 units below the camera).
			Vector3 vBotLeft = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 10));
			Vector3 vTopRight = Camera.main.ScreenToWorldPoint(new Vector3(1024, 768, 10));
			Transform map = HostRun.Find("Map01").transform;
			run.Run("drag 300 300 1000 760 1", "wait 2");
			Assert.True(map.position.x > 0.5f && map.position.z > 0.5f);
			Assert.InRange(map.position.x - 10.0f, -100.0f, vBotLeft.x + 0.01f);
			Assert.InRange(map.position.z - 7.0f, -100.0f, vBotLeft.z + 0.01f);
			run.Run("drag 1000 700 20 20 1", "wait 2");
			Assert.True(map.position.x < -0.5f && map.position.z < -0.5f);
			Assert.InRange(map.position.x + 10.0f, vTopRight.x - 0.01f, 100.0f);
			Assert.InRange(map.position.z + 7.0f, vTopRight.z - 0.01f, 100.0f);

			// Map02's zone: a click fades its target in, a click on the target fades it out.
			run.Run("call - MapManager.gotoNextMap False", "wait 1.2");
			Assert.False(Active("Zone01Target"));
			run.Run("clickon Zone01", "frames 3");
			Assert.True(Active("Zone01Target"));
			Assert.InRange(Alpha("Zone01Target"), 0.05f, 0.6f);
			run.Run("wait 0.7");
			Assert.True(Alpha("Zone01Target") >= 1.0f);
			run.Run("clickon Zone01Target", "frames 3");
			Assert.True(Active("Zone01Target"));
			Assert.InRange(Alpha("Zone01Target"), 0.4f, 0.95f);
			run.Run("wait 0.7");
			Assert.False(Active("Zone01Target"));
		}

		[Fact]
		public void MapPoiDotWithNoPoiLogsAndDisablesItself()
		{
			HostRun run = Maps(0);
			MapPoiDot dot = HostRun.Find("POIDot01").GetComponent<MapPoiDot>();
			dot.m_goPOIToDisplay = null;
			Assert.Contains("log: MapPointDot.cs (Start) on gameobject 'POIDot01' : No POI content.", run.Run("frames 2"));
			Assert.False(dot.enabled);
		}

		[Fact]
		public void MenuButtonsShowLoadingAndLoadTheirScenesBackgroundScrolls()
		{
			HostRun run = new HostRun("Menu");
			Transform bg = HostRun.Find("Background").transform;
			float fX = bg.localPosition.x;
			run.Run("wait 1");
			Assert.Equal(fX + 15.0f, bg.localPosition.x, 1);
			// Past 1.5 screen widths it wraps back to half a screen width.
			run.Run("wait 68");
			Assert.InRange(bg.localPosition.x, 512.0f, 540.0f);

			// Each gallery button: the loading object, then the Gallery scene with its gallery (0: portrait pages, 1: landscape).
			foreach ((string strButton, int iPageWidth) in new[] { ("ButtonGallery1", 48), ("ButtonGallery2", 64), ("ButtonGallery3", 48) })
			{
				run = new HostRun("Menu");
				GameObject go = HostRun.Find(strButton);
				Assert.False(Active("Loading"));
				go.GetComponent<MenuButton>().OnClickButton(go);
				Assert.True(Active("Loading"));
				Assert.Contains("scene: Gallery", run.Run("frames 2"));
				Assert.Equal(iPageWidth, HostRun.Find("DocumentReader").GetComponent<GUITexture>().texture.width);
			}
			// returnMenuButton's IMGUI button (top right).
			Assert.Contains("scene: Menu", run.Run("click 988 732"));

			Assert.Contains("scene: DrataNor_Diva", run.Run("ui ButtonBuilding"));
			run = new HostRun("Menu");
			Assert.Contains("quit", run.Run("ui ButtonQuit"));
		}

		[Fact]
		public void DocumentReaderTurnsZoomsAndPansPagesThenGoesBack()
		{
			documentReader.setGaleryToDisplay(0);
			HostRun run = new HostRun("Gallery");
			GUITexture page = HostRun.Find("DocumentReader").GetComponent<GUITexture>();
			Assert.Equal("page_0", page.texture.name);
			Assert.Equal(new Rect(224, 0, 576, 768), page.pixelInset);

			// The right arrow: the page fades out, changes, fades back in.
			run.Run("click 970 384", "frames 10");
			Assert.Equal("page_0", page.texture.name);
			Assert.InRange(page.color.a, 0.3f, 0.9f);
			run.Run("wait 1");
			Assert.Equal("page_1", page.texture.name);
			Assert.InRange(page.color.a, 0.0f, 0.5f);
			run.Run("wait 1");
			Assert.Equal(1.0f, page.color.a, 2);

			// A swipe to the left turns forward, the left arrow back.
			run.Run("drag 700 400 300 400 0.3", "wait 2");
			Assert.Equal("page_2", page.texture.name);
			run.Run("click 50 384", "wait 2");
			Assert.Equal("page_1", page.texture.name);

			// The wheel (0.1 a notch) and a pinch zoom; a drag pans, the page still covering its place.
			run.Run("scroll 1");
			Assert.Equal(576 * 1.1f, page.pixelInset.width, 1);
			run.Run("pinch 200");
			Assert.Equal(576 * 1.3f, page.pixelInset.width, 1);
			run.Run("drag 500 400 300 200 0.3");
			Rect r = page.pixelInset;
			Assert.True(r.x < 223.0f && r.y < -1.0f);
			Assert.True(r.x <= 224.0f && r.xMax >= 799.9f && r.y <= 0.0f && r.yMax >= 767.9f);

			// The back button (bottom left).
			Assert.Contains("scene: Menu", run.Run("click 50 50"));
		}

		[Fact]
		public void DocumentReaderWithABadGalleryLogsAndShowsNothing()
		{
			documentReader.setGaleryToDisplay(2);
			HostRun run = new HostRun("Gallery");
			Assert.Contains("error: documentReader.cs (Start) : Invalid galery to display, can't load.", run.Output);
			Assert.Null(HostRun.Find("DocumentReader").GetComponent<GUITexture>());
			Assert.DoesNotContain("btnNavRight", run.Run("gui"));

			documentReader.setGaleryToDisplay(0);
			foreach ((string[] astrGaleries, string strError) in new[] { (new[] { "NoSuchGallery" }, "Galery is empty"), (new string[0], "No galeries") })
			{
				run = new HostRun("Gallery", 0);
				HostRun.Find("DocumentReader").GetComponent<documentReader>().m_astrGaleries = astrGaleries;
				Assert.Contains("error: documentReader.cs (Start) : " + strError + ", can't load.", run.Run("frames 2"));
				Assert.Null(HostRun.Find("DocumentReader").GetComponent<GUITexture>());
				Assert.DoesNotContain("btnNavRight", run.Run("gui"));
			}
		}
	}
}
