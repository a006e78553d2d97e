// Through the host in the building scene: apartment types (PanelAppartScript), opening an
// apartment or a gallery (LayerClicked, AppartmentBrowser), its model and stages, its media (full screen, video), its
// menu and the way back, vegetation zones, day/night and the 360° view, with the error paths they rest on.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class ApartmentTests
	{
		// The day building as at the program's start: AppartmentBrowser keeps in a static whether its camera is set,
		// so an earlier test left in the apartment view would keep the next one from switching cameras.
		private static HostRun Building()
		{
			typeof(AppartmentBrowser).GetField("ms_bAppartmentCamSet", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			return new HostRun("DrataNor_Diva");
		}

		// At zoom 3, the zoom of the layers (its button is the second).
		private static HostRun AtZoom3()
		{
			HostRun run = Building();
			run.Run("ui ZoomButton(Clone)#2", "wait 5");
			return run;
		}

		// The two-room apartment (model "A", 2 parts of 2 stages) opened from its layer.
		private static HostRun OpenA()
		{
			HostRun run = AtZoom3();
			run.Run("ui PanelUnAppart(Clone)#1", "clickon Layer_1_3_1_A", "wait 3");
			return run;
		}

		private static bool Active(string _strName)
		{
			return HostRun.Find(_strName).activeInHierarchy;
		}

		private static Vector3 Pos(string _strName)
		{
			return HostRun.Find(_strName).transform.position;
		}

		private static bool CamOn(string _strName)
		{
			return HostRun.Find(_strName).GetComponent<Camera>().enabled;
		}

		private static float Alpha(string _strName)
		{
			GameObject go = HostRun.Find(_strName);
			return go.GetComponent<Graphic>() != null ? go.GetComponent<Graphic>().color.a : go.GetComponent<Renderer>().material.color.a;
		}

		private static Texture Tex(string _strName)
		{
			return HostRun.Find(_strName).GetComponent<RawImage>().texture;
		}

		[Fact]
		public void PanelShowsItsTypeLayersAndResetsTheOthers()
		{
			HostRun run = AtZoom3();
			Assert.False(Active("Layer_1_3_1_A") || Active("Layer_2_3_2_G"));
			run.Run("ui PanelUnAppart(Clone)#1");
			Assert.True(Active("Layer_1_3_1_A"));
			Assert.False(Active("Layer_2_3_2_G"));
			run.Run("ui PanelUnAppart(Clone)#2");
			Assert.False(Active("Layer_1_3_1_A"));
			Assert.True(Active("Layer_2_3_2_G"));
			run.Run("ui PanelUnAppart(Clone)#2");
			Assert.False(Active("Layer_2_3_2_G"));
		}

		[Fact]
		public void ClickingALayerOpensTheApartmentWithItsModelMediaAndButtons()
		{
			HostRun run = AtZoom3();
			run.Run("ui PanelUnAppart(Clone)#1", "clickon Layer_1_3_1_A", "frames 5");
			Assert.True(Active("TransitionBackground") && Alpha("TransitionBackground") > 0.3f);
			run.Run("wait 3");
			Assert.False(CamOn("BuildingCamera"));
			Assert.True(CamOn("AppartmentBrowserCamera"));
			// The model's parts shown, the first lowered into place; the stage and back buttons
			Assert.True(Active("Appt_1_1_A_0") && Active("Appt_1_1_A_1"));
			Assert.Equal(0f, Pos("Appt_1_1_A_0").y, 2);
			Assert.Equal(1.5f, Pos("Appt_1_1_A_1").y, 2);
			Assert.True(Active("AddStageButton") && Active("RemoveStageButton") && Active("BackToBuildingButton"));
			Assert.True(Active("ApptViewAddStageButton"));
			Assert.False(Active("ApptViewRemoveStageButton"));
			// The media of content 1: its picture, the video's picture, the text, the balcony picture last
			Assert.Equal(96, Tex("ImageAppart(Clone)#1").width);
			Assert.Equal(64, Tex("ImageAppart(Clone)#2").width);
			Assert.Equal(48, Tex("ImageAppart(Clone)#3").width);
			Assert.Equal("Two rooms, 45 m2, balcony facing south.", HostRun.Find("TextAppart(Clone)").GetComponent<Text>().text);
			Assert.True(Pos("ImageAppart(Clone)#1").y > Pos("ImageAppart(Clone)#2").y);
			Assert.True(Pos("ImageAppart(Clone)#2").y > Pos("TextAppart(Clone)").y);
			Assert.True(Pos("TextAppart(Clone)").y > Pos("ImageAppart(Clone)#3").y);
			// The background picture
			Assert.True(Active("ImageAppartFullscreenBackgroundImage"));
			Assert.Equal(80, Tex("ImageAppartFullscreenBackgroundImage").width);
		}

		[Fact]
		public void LayerWithoutModelOpensInGalleryMode()
		{
			HostRun run = AtZoom3();
			string strOut = run.Run("ui PanelUnAppart(Clone)#2", "clickon Layer_2_3_2_G", "wait 3");
			Assert.DoesNotContain("error:", strOut);
			Assert.True(CamOn("BuildingCamera"));
			Assert.False(CamOn("AppartmentBrowserCamera"));
			Assert.False(Active("Appt_1_1_A_0") || Active("StageButtonContainerHor") || Active("ApptViewCadreStageButtons"));
			// The media menu only, opened in full, its auto-open picture full screen; the back button
			Assert.Equal(0f, Pos("ApptViewMenuHor").x, 1);
			Assert.Equal(48, Tex("ImageAppart(Clone)#1").width);
			Assert.True(Active("ImageAppartFullscreen"));
			Assert.True(Active("BackToBuildingButton"));
		}

		[Fact]
		public void LayerClickedUnderAnotherZoomButtonOpensNothing()
		{
			// The zoom-2 button, then zoom 3 reached by startSetZoom: the layers show but belong to another button's zoom
			HostRun run = Building();
			string strOut = run.Run("ui ZoomButton(Clone)#1", "wait 5", "call BuildingCamera BuildingBrowser.startSetZoom 2", "wait 5",
				"ui PanelUnAppart(Clone)#1", "clickon Layer_1_3_1_A", "wait 2");
			Assert.True(Active("Layer_1_3_1_A"));
			Assert.Contains("LAYER : OnMouseDown", strOut);
			Assert.DoesNotContain("1 / 3 / 1", strOut);
			Assert.True(CamOn("BuildingCamera"));
			Assert.False(Active("BackToBuildingButton"));
		}

		[Fact]
		public void DragTurnsTheModelAndWheelOrPinchZoomWithinClamps()
		{
			HostRun run = OpenA();
			Vector3 vStart = Pos("AppartmentBrowserCamera");
			run.Run("drag 600 400 800 400 1", "wait 1");
			Assert.Equal(vStart.x, Pos("AppartmentBrowserCamera").x, 2);   // the pointer not on the panel: no turn
			run.Run("hover MoveAppartPanel", "drag 600 400 800 400 1", "wait 2");
			Vector3 vTurned = Pos("AppartmentBrowserCamera");
			Assert.True(Vector3.Angle(new Vector3(vStart.x, 0f, vStart.z), new Vector3(vTurned.x, 0f, vTurned.z)) > 5f);
			Assert.Equal(vStart.magnitude, vTurned.magnitude, 1);
			// Zoom factor from 1.5 (the far clamp) down to the near clamp 0.5, back, then a pinch of 0.3
			run.Run("scroll 50", "wait 3");
			Assert.Equal(vStart.magnitude / 3f, Pos("AppartmentBrowserCamera").magnitude, 1);
			run.Run("scroll -50", "wait 3");
			Assert.Equal(vStart.magnitude, Pos("AppartmentBrowserCamera").magnitude, 1);
			run.Run("pinch 300", "wait 3");
			Assert.Equal(vStart.magnitude * 1.2f / 1.5f, Pos("AppartmentBrowserCamera").magnitude, 1);
		}

		[Fact]
		public void StageButtonsAndApptStagesMoveTheFloorsAndStopAtTheEnds()
		{
			HostRun run = OpenA();
			// Parts: the second comes down, its button fades at the last part; past the last nothing moves
			run.Run("ui AddStageButton", "wait 2");
			Assert.Equal(0f, Pos("Appt_1_1_A_1").y, 2);
			Assert.Equal(0.6f, Alpha("AddStageButton"), 2);
			run.Run("ui AddStageButton", "wait 2", "ui RemoveStageButton", "wait 2");
			Assert.Equal(1.5f, Pos("Appt_1_1_A_1").y, 2);
			Assert.Equal(1f, Alpha("AddStageButton"), 2);
			Assert.Equal(0.6f, Alpha("RemoveStageButton"), 2);
			// Stages (4): one down shows the remove button, the last hides the add button, one more changes nothing
			run.Run("call GUIManager GUIManager.AddApptStage", "wait 1");
			Assert.Equal(0f, Pos("Appt_1_1_A_0_Stage1").y, 2);
			Assert.True(Active("ApptViewRemoveStageButton"));
			run.Run("call GUIManager GUIManager.AddApptStage", "wait 1", "call GUIManager GUIManager.AddApptStage", "wait 1");
			Assert.Equal(0f, Pos("Appt_1_1_A_1_Stage1").y, 2);
			Assert.False(Active("ApptViewAddStageButton"));
			run.Run("call GUIManager GUIManager.AddApptStage", "wait 1");
			Assert.Equal(0f, Pos("Appt_1_1_A_1_Stage1").y, 2);
			Assert.False(Active("ApptViewAddStageButton"));
			run.Run("call GUIManager GUIManager.RemoveApptStage", "wait 1");
			Assert.Equal(1.5f, Pos("Appt_1_1_A_1_Stage1").y, 2);
			Assert.True(Active("ApptViewAddStageButton"));
			Assert.DoesNotContain("error:", run.Output);
		}

		[Fact]
		public void ThreePartModelStepsDownTwiceThenUpTwiceOnePartAtATime()
		{
			// Model A with a third part (a copy of its second), laid in the scene before it starts
			typeof(AppartmentBrowser).GetField("ms_bAppartmentCamSet", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			HostRun run = new HostRun("DrataNor_Diva", 0);
			GameObject goThird = UnityEngine.Object.Instantiate(HostRun.Find("Appt_1_1_A_1"));
			goThird.name = "Appt_1_1_A_2";
			goThird.transform.SetParent(HostRun.Find("Appartments").transform);
			run.Run("frames 3", "ui ZoomButton(Clone)#2", "wait 5", "ui PanelUnAppart(Clone)#1", "clickon Layer_1_3_1_A", "wait 3");
			run.Run("ui AddStageButton", "wait 2", "ui AddStageButton", "wait 2");
			Assert.Equal(0f, Pos("Appt_1_1_A_1").y, 2);
			Assert.Equal(0f, Pos("Appt_1_1_A_2").y, 2);
			run.Run("ui RemoveStageButton", "wait 2", "ui RemoveStageButton", "wait 2");
			Assert.Equal(1.5f, Pos("Appt_1_1_A_2").y, 2);
			Assert.Equal(1.5f, Pos("Appt_1_1_A_1").y, 2);
			Assert.Equal(0f, Pos("Appt_1_1_A_0").y, 2);
		}

		[Fact]
		public void AnimationQueuedByAFinishedOnesCallbackRuns()
		{
			// Scaled time running ahead of real time, as a chained menu animation can meet it
			HostRun run = Building();
			RectTransform rt = (RectTransform)HostRun.Find("NomBatiment").transform;
			Time.timeScale = 2f;
			try
			{
				GUIAnimator.ScaleTo(rt, 2f, 2f, 0f, 0.5f, AnimationEasing.linear, o => GUIAnimator.ScaleTo(rt, 3f, 3f, 0f, 0.5f));
				GUIAnimator.MoveTo(rt, 10f, 0f, 0f, 0.5f, AnimationEasing.linear, o => GUIAnimator.MoveTo(rt, 20f, 0f, 0f, 0.5f, AnimationEasing.linear));
				run.Run("wait 1");
			}
			finally
			{
				Time.timeScale = 1f;
			}
			Assert.Equal(3f, rt.localScale.x, 2);
			Assert.Equal(20f, rt.localPosition.x, 2);
		}

		[Fact]
		public void ThumbnailOpensFullScreenWithAFadeZoomsAndClosesOnClick()
		{
			HostRun run = OpenA();
			run.Run("ui ToggleApptMenuHor", "wait 1", "ui ImageAppart(Clone)#1", "frames 3");
			Assert.InRange(Alpha("ImageAppartFullscreenScrollPanel"), 0.05f, 0.8f);
			run.Run("wait 1");
			Assert.Equal(0.85f, Alpha("ImageAppartFullscreenScrollPanel"), 2);   // the scene's backdrop, not opaque
			Assert.Equal(96, Tex("ImageAppartFullscreen").width);
			// A view: the wheel zooms in, never below its size; a pinch zooms in, not past the maximum (4)
			Transform trs = HostRun.Find("ImageAppartFullscreen").transform;
			run.Run("hover ImageAppartFullscreen", "scroll 1");
			Assert.Equal(1.1f, trs.localScale.x, 2);
			run.Run("scroll -1");
			Assert.Equal(1.1f, trs.localScale.x, 2);
			run.Run("pinch 300");
			Assert.Equal(1.4f, trs.localScale.x, 2);
			run.Run("pinch 5000");
			Assert.Equal(1.4f, trs.localScale.x, 2);
			run.Run("ui ImageAppartFullscreen", "wait 1");
			Assert.False(Active("ImageAppartFullscreenScrollPanel") || Active("ImageAppartFullscreen"));
		}

		[Fact]
		public void MediaAskingForItGetAnOpaqueBackdrop()
		{
			// The park's picture is marked opaqueBackground in the data
			HostRun run = Building();
			run.Run("clickon POI_Park", "wait 2", "ui ImagePOI(Clone)#1", "wait 1");
			Assert.True(Active("ImageAppartFullscreen"));
			Assert.Equal(1f, Alpha("ImageAppartFullscreenScrollPanel"), 2);
		}

		[Fact]
		public void VideoThumbnailPlaysTheVideoUntilClosed()
		{
			HostRun run = OpenA();
			string strGui = run.Run("ui ToggleApptMenuHor", "wait 1", "ui ImageAppart(Clone)#2", "wait 1", "gui");
			AudioSource aud = HostRun.Find("lireVideo").GetComponent<AudioSource>();
			Assert.Contains("DrawTexture (x:0.00, y:0.00, width:1024.00, height:768.00)", strGui);
			Assert.Contains("DrawTexture (x:60.00, y:60.00, width:904.00, height:648.00) texture=\"clip\"", strGui);
			Assert.True(aud.isPlaying);
			Assert.True(Active("ImageAppartFullscreenBackground"));
			strGui = run.Run("ui ImageAppartFullscreenBackground", "wait 2", "gui");
			Assert.DoesNotContain("DrawTexture", strGui);
			Assert.False(aud.isPlaying);
			Assert.False(Active("ImageAppartFullscreenBackground"));
		}

		[Fact]
		public void ApptMenuTogglesSwipesAndFollowsTheScreen()
		{
			HostRun run = OpenA();
			float fMin = Pos("ApptViewMenuHor").x, fVer = Pos("ApptViewMenuVer").y;
			run.Run("ui ToggleApptMenuHor", "wait 1");
			Assert.Equal(fMin + 282f, Pos("ApptViewMenuHor").x, 1);
			Assert.True(Active("ToggleApptMenuHor/IconLeft") && Active("ImageAppart(Clone)#1"));
			Assert.False(Active("ToggleApptMenuHor/IconRight"));
			run.Run("ui ToggleApptMenuHor", "wait 1");
			Assert.Equal(fMin, Pos("ApptViewMenuHor").x, 1);
			Assert.True(Active("ToggleApptMenuHor/IconRight"));
			// A swipe on it to the right opens it, one to the left closes it
			run.Run("hover ApptViewMenuHor", "drag 100 400 300 400 0.3", "wait 1");
			Assert.Equal(fMin + 282f, Pos("ApptViewMenuHor").x, 1);
			run.Run("drag 300 400 100 400 0.3", "wait 1");
			Assert.Equal(fMin, Pos("ApptViewMenuHor").x, 1);
			run.Run("unhover ApptViewMenuHor");
			// Portrait: the column goes, the band comes, the buttons change containers; landscape: back
			run.Run("screen 768 1024", "wait 1");
			Assert.Equal(fMin - 36f, Pos("ApptViewMenuHor").x, 1);
			Assert.Equal(fVer - 0.16f * 260f, Pos("ApptViewMenuVer").y, 1);
			Assert.Equal("StageButtonContainerVer", HostRun.Find("AddStageButton").transform.parent.name);
			run.Run("screen 1024 768", "wait 1");
			Assert.Equal(fMin, Pos("ApptViewMenuHor").x, 1);
			Assert.Equal(fVer, Pos("ApptViewMenuVer").y, 1);
			Assert.Equal("StageButtonContainerHor", HostRun.Find("AddStageButton").transform.parent.name);
		}

		[Fact]
		public void BackToBuildingRestoresTheBuildingView()
		{
			HostRun run = AtZoom3();
			float fMenu = Pos("ApptViewMenuHor").x;
			run.Run("ui PanelUnAppart(Clone)#1", "clickon Layer_1_3_1_A", "wait 3", "ui BackToBuildingButton", "wait 2");
			Assert.True(CamOn("BuildingCamera"));
			Assert.False(CamOn("AppartmentBrowserCamera"));
			Assert.False(Active("Appt_1_1_A_0") || Active("BackToBuildingButton") || Active("StageButtonContainerHor"));
			Assert.False(Active("ApptViewCadreStageButtons") || Active("ImageAppartFullscreenBackgroundImage") || Active("MoveAppartPanel"));
			Assert.True(Active("BackToMenuButton") && Active("GridZoomButtonHor"));
			Assert.Equal(fMenu, Pos("ApptViewMenuHor").x, 1);
			Assert.Throws<ArgumentException>(() => HostRun.Find("ImageAppart(Clone)"));
		}

		[Fact]
		public void VegetationZonesHighlightAndShowTheirPicture()
		{
			HostRun run = Building();
			run.Run("ui POIButton");
			Assert.True(Active("Vegetation_Park"));
			float fMenu = Pos("MenuTypePlante").x;
			run.Run("clickon Vegetation_Park", "wait 1");
			Assert.Equal(0.6f, Alpha("Vegetation_Park"), 2);
			Assert.Equal(fMenu - 200f, Pos("MenuTypePlante").x, 1);
			Assert.Equal(400, Tex("MenuTypePlante").height);
			// Another zone dims the first; a second click hides it and its picture
			run.Run("clickon Vegetation_Alley", "wait 1");
			Assert.Equal(0.1f, Alpha("Vegetation_Park"), 2);
			Assert.Equal(0.6f, Alpha("Vegetation_Alley"), 2);
			Assert.Equal(300, Tex("MenuTypePlante").height);
			run.Run("clickon Vegetation_Alley", "wait 1");
			Assert.Equal(0.1f, Alpha("Vegetation_Alley"), 2);
			Assert.Equal(fMenu, Pos("MenuTypePlante").x, 1);
		}

		[Fact]
		public void DayNightButtonFadesThenLoadsTheNightScene()
		{
			HostRun run = Building();
			run.Run("ui ButtonNight", "frames 10");
			Assert.InRange(Alpha("DayToNightTransitionBackground"), 0.1f, 0.9f);
			string strOut = run.Run("wait 1", "frames 5");
			Assert.Contains("scene: DrataNor_Diva_night", strOut);
			Assert.DoesNotContain("error:", strOut);
			Assert.False(GUIManager.ms_gumInstance.m_bDayScene);
			Assert.True(Active("ButtonDay"));
			Assert.False(Active("ButtonNight"));
		}

		[Fact]
		public void Poi360FadesToThe360CameraTurnsAndComesBack()
		{
			HostRun run = OpenA();
			run.Run("clickon POI360", "frames 3");
			Assert.True(HostRun.Find("POI360_sphere").GetComponent<Renderer>().enabled);
			Assert.True(Alpha("360TransitionBackground") > 0f);
			run.Run("wait 1.5");
			Assert.True(CamOn("Camera360"));
			Assert.False(CamOn("AppartmentBrowserCamera"));
			float fYaw = HostRun.Find("Camera360").transform.eulerAngles.y;
			run.Run("drag 500 400 700 400 0.5", "wait 1");
			Assert.InRange((fYaw - HostRun.Find("Camera360").transform.eulerAngles.y + 540f) % 360f - 180f, 3f, 90f);   // turned left
			run.Run("ui BackFrom360ToBuilding", "wait 1.5");
			Assert.False(CamOn("Camera360"));
			Assert.True(CamOn("AppartmentBrowserCamera") && Active("BackToBuildingButton"));
		}
	}
}
