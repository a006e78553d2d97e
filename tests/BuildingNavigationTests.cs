// Building scene: start-up from dataV2.xml, zoom, orbit and compass, idle, building floors, POIs, ambient,
// and the refused requests and the way back that they rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class BuildingNavigationTests
	{
		private static HostRun Building()
		{
			return new HostRun("1", 5);
		}

		private static Transform T(string _strName)
		{
			return HostRun.Find(_strName).transform;
		}

		private static bool Active(string _strName)
		{
			return HostRun.Find(_strName).activeInHierarchy;
		}

		private static float Alpha(string _strName)
		{
			return HostRun.Find(_strName).GetComponent<Renderer>().material.color.a;
		}

		private static void Near(Vector3 _vExpected, Vector3 _v, float _fTolerance = 0.05f)
		{
			Assert.True((_vExpected - _v).magnitude < _fTolerance, "expected " + _vExpected + ", got " + _v);
		}

		private static void SameColor(string _strHex, Color _col, float _fAlpha)
		{
			float[] afRgb = { _col.r, _col.g, _col.b };
			for (int i = 0; i < 3; i++)
				Assert.Equal(Convert.ToInt32(_strHex.Substring(1 + 2 * i, 2), 16) / 255f, afRgb[i], 2);
			Assert.Equal(_fAlpha, _col.a, 2);
		}

		// An angle in [0, 360) as one in (-180, 180]
		private static float Signed(float _fAngle)
		{
			return _fAngle > 180f ? _fAngle - 360f : _fAngle;
		}

		private static float Yaw()
		{
			return Signed(T("BuildingCamera").eulerAngles.y);
		}

		[Fact]
		public void StartUpBuildsZoomButtonsPanelsAndPoiDataFromTheDataFile()
		{
			HostRun run = Building();
			Assert.DoesNotContain("error:", run.Output);
			XmlDocument xdoc = new XmlDocument();
			xdoc.Load(Path.Combine(Application.streamingAssetsPath, "xml/dataV2.xml"));

			// One button per zoom after the first: label, colours (none selected at zoom 1), icon loaded
			XmlNodeList nolZooms = xdoc.GetElementsByTagName("zoom");
			Assert.Equal(nolZooms.Count - 1, UnityEngine.Object.FindObjectsOfType<ButtonScript>().Length);
			for (int i = 1; i < nolZooms.Count; i++)
			{
				XmlAttributeCollection att = nolZooms[i].Attributes;
				Transform but = T("ZoomButton(Clone)#" + i);
				Text txt = but.GetComponentInChildren<Text>();
				Assert.Equal(att["name"].Value, txt.text);
				SameColor(att["textColor"].Value, txt.color, 0f);
				SameColor(att["textOutlineColor"].Value, txt.GetComponent<Outline>().effectColor, 1f);
				SameColor(att["circleInColor"].Value, but.Find("CircleIn").GetComponent<Image>().color, 0.8f);
				SameColor(att["circleOutColor"].Value, but.Find("CircleOut").GetComponent<Image>().color, 0.8f);
				byte[] png = File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, att["picture"].Value));
				Texture tex = but.GetComponentInChildren<RawImage>().texture;
				Assert.Equal(png[18] * 256 + png[19], tex.width);
				Assert.Equal(png[22] * 256 + png[23], tex.height);
			}

			// One apartment-type panel per layer with its name and colour
			XmlNodeList nolLayers = xdoc.GetElementsByTagName("layer");
			Assert.Equal(nolLayers.Count, UnityEngine.Object.FindObjectsOfType<PanelAppartScript>().Length);
			for (int i = 0; i < nolLayers.Count; i++)
			{
				Transform panel = T("PanelUnAppart(Clone)#" + (i + 1));
				Assert.Equal(nolLayers[i].SelectSingleNode("nom").InnerText, panel.Find("Label").GetComponent<Text>().text);
				SameColor(nolLayers[i].Attributes["color"].Value, panel.Find("ColorRect").GetComponent<Image>().color, 1f);
			}

			// The POI data, kept for the POI menus: title and media in the data's order
			var dicMenus = (Dictionary<string, MenuContent>)typeof(GUIManager).GetField("m_dicMenusData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GUIManager.ms_gumInstance);
			foreach (XmlNode xnPoi in xdoc.GetElementsByTagName("poi"))
			{
				MenuContent menu = dicMenus[xnPoi.Attributes["id"].Value];
				Assert.Equal(xnPoi.SelectSingleNode("nom").InnerText, menu.m_sMenuName);
				XmlNodeList nolMedias = xnPoi.SelectSingleNode("content").ChildNodes;
				List<MediaData> lstMedias = menu.m_dicMediaData["poi"];
				Assert.Equal(nolMedias.Count, lstMedias.Count);
				for (int i = 0; i < nolMedias.Count; i++)
				{
					XmlNode xn = nolMedias[i];
					Assert.Equal(xn.Name, lstMedias[i].m_eContentType.ToString());
					Assert.Equal(xn.Name == "picture" ? xn.InnerText : xn.SelectSingleNode("picture")?.InnerText, lstMedias[i].m_sPictureUrl);
					Assert.Equal(xn.SelectSingleNode("video")?.InnerText, lstMedias[i].m_sVideoUrl);
					Assert.Equal(xn.Name == "text" ? xn.InnerText : null, lstMedias[i].m_sText);
					Assert.Equal(xn.Attributes["opaqueBackground"]?.Value == "true", lstMedias[i].m_bOpaqueBackground);
				}
			}
		}

		[Fact]
		public void ZoomButtonFliesTheCameraAndSwitchesSurroundingsPoisTrafficAndButtons()
		{
			HostRun run = Building();
			run.Run("wait 3");
			Assert.Equal(0f, T("House_0").position.y, 2);

			// Zoom 3 (building): surroundings, POIs and traffic go, the clicked button is coloured, the name shown
			run.Run("ui ZoomButton(Clone)#2", "frames 5");
			Assert.False(GUIManager.ms_gumInstance.IsClickEnabled());
			Assert.True(Active("POI_Park"));
			Assert.InRange(Alpha("POI_Park"), 0.4f, 0.9f);
			run.Run("wait 1");
			Vector3 vCam = T("BuildingCamera").position;
			Assert.InRange(vCam.y, 16f, 69f);
			Assert.InRange(new Vector2(vCam.x, vCam.z).magnitude, 36f, 119f);
			run.Run("wait 2.5");
			Near(new Vector3(0f, 15f, -35f), T("BuildingCamera").position);
			Assert.True(GUIManager.ms_gumInstance.IsClickEnabled());
			Assert.False(Active("House_0") || Active("POI_Park") || Active("Trafic") || Active("Layer_1_3_1_A"));
			Assert.True(T("House_0").position.y < -10f);
			Assert.Equal(0f, Alpha("POI_Park"), 2);
			SameColor("#2070E0", T("ZoomButton(Clone)#2").Find("CircleIn").GetComponent<Image>().color, 0.8f);
			SameColor("#FFFFFF", T("ZoomButton(Clone)#1").Find("CircleIn").GetComponent<Image>().color, 0.8f);
			Assert.Equal("Building", T("NomBatiment").GetComponent<Text>().text);

			// startSetZoom(1): zoom 2 (district) brings the surroundings and the traffic back
			run.Run("call BuildingCamera BuildingBrowser.startSetZoom 1", "wait 3.5");
			Near(new Vector3(0f, 40f, -70f), T("BuildingCamera").position);
			Assert.True(Active("House_0") && Active("Trafic"));
			Assert.Equal(0f, T("House_0").position.y, 2);
			Assert.False(Active("POI_Park"));

			// The surroundings hidden, then shown at once: the traffic comes back with them
			run.Run("call - HideManager.hideHide True", "call - HideManager.showHide True", "frames 1");
			Assert.True(Active("House_0") && Active("Trafic"));
			// A hide that stops a show under way, then a show: the traffic comes back only once every house is up
			run.Run("call - HideManager.showHide", "wait 2.5", "call - HideManager.hideHide", "wait 4", "call - HideManager.showHide");
			for (int i = 0; i < 120 && !Active("Trafic"); i++)
				run.Run("frames 1");
			Assert.True(Active("Trafic"));
			for (int i = 0; i < 6; i++)
				Assert.Equal(0f, T("House_" + i).position.y, 2);
		}

		[Fact]
		public void ShownZoomAndFloorJumpsAreRefusedBackGoesToZoomOneThenToTheScene()
		{
			HostRun run = Building();
			run.Run("ui ZoomButton(Clone)#1", "wait 3.5");
			Near(new Vector3(0f, 40f, -70f), T("BuildingCamera").position);

			// A click on the zoom already shown does nothing
			run.Run("ui ZoomButton(Clone)#1", "frames 10");
			Near(new Vector3(0f, 40f, -70f), T("BuildingCamera").position);
			Assert.True(GUIManager.ms_gumInstance.IsClickEnabled());

			// A floor jump of two, out of range or to the floor shown is refused (the four floors are down: part 3)
			Assert.Contains("=> False", run.Run("call - BuildingBrowser.setAppartmentPart 4"));
			Assert.Contains("=> False", run.Run("call - BuildingBrowser.setAppartmentPart 1"));
			Assert.Contains("=> False", run.Run("call - BuildingBrowser.setAppartmentPart 3", "wait 1.5"));
			Assert.Equal(3, BuildingBrowser.getCurPartIndex());
			Assert.True(Active("Building_3") && Active("Building_2"));

			// Back away from zoom 1 flies to zoom 1 (POIs back, name cleared); at zoom 1 it loads the scene
			Assert.DoesNotContain("scene:", run.Run("call GUIManager GUIManager.goToScene Menu", "wait 3.5"));
			Near(new Vector3(0f, 70f, -120f), T("BuildingCamera").position);
			Assert.True(Active("POI_Park"));
			Assert.Equal(1f, Alpha("POI_Park"), 2);
			Assert.Equal("", T("NomBatiment").GetComponent<Text>().text);
			Assert.Contains("scene: Menu", run.Run("call GUIManager GUIManager.goToScene Menu", "frames 2"));
		}

		[Fact]
		public void InPortraitTheZoomButtonsHideAndComeBackAndTheLandscapeGridStays()
		{
			HostRun run = Building();
			run.Run("frames 25", "screen 768 1024", "wait 1");
			Near(new Vector3(512f, 0f, 0f), T("GridZoomButtonVer").position);
			run.Run("ui ZoomButton(Clone)#1", "wait 4");
			Assert.True(T("GridZoomButtonVer").position.y < -100f);
			run.Run("call GUIManager GUIManager.goToScene Menu", "wait 4");
			Near(new Vector3(512f, 0f, 0f), T("GridZoomButtonVer").position);
			run.Run("screen 1024 768", "wait 1");
			Near(new Vector3(0f, 384f, 0f), T("GridZoomButtonHor").position);
		}

		[Fact]
		public void DragOrbitsAroundThePivotWithDampingWithinClampsCompassFollows()
		{
			HostRun run = Building();
			run.Run("drag 400 300 700 300 0.5");
			float fYaw = Yaw();
			Assert.InRange(fYaw, 1f, 20f);
			run.Run("wait 2");
			Assert.True(Yaw() > fYaw + 1f);      // still turning after release, slowing down
			run.Run("wait 2");
			fYaw = Yaw();
			run.Run("wait 1");
			Assert.Equal(fYaw, Yaw(), 1);
			// Around zoom 1's pivot (0, 10, 0): same distance and height; the compass arrow turns with the heading
			Vector3 vCam = T("BuildingCamera").position;
			Assert.Equal(120f, new Vector2(vCam.x, vCam.z).magnitude, 1);
			Assert.Equal(70f, vCam.y, 1);
			Assert.Equal(fYaw, Signed(T("CompasArrow").eulerAngles.z), 1);

			// A quick drag is capped at the zoom's speed both ways: one to the right and one to the left come back
			run.Run("drag 100 300 1000 300 0.1", "wait 5");
			Assert.True(Yaw() > fYaw + 5f);
			run.Run("drag 1000 300 100 300 0.1", "wait 5");
			Assert.Equal(fYaw, Yaw(), 0);

			// Zoom 3 clamps the turn to 60 degrees from where it arrives (a few more with the damping)
			run.Run("ui ZoomButton(Clone)#2", "wait 3.5");
			fYaw = Yaw();
			for (int i = 0; i < 4; i++)
				run.Run("drag 100 300 1000 300 1", "wait 1");
			run.Run("wait 2");
			Assert.InRange(Yaw() - fYaw, 60f, 68f);
		}

		[Fact]
		public void IdleCameraMovesByItselfAfterTheDelayAndInputStopsIt()
		{
			HostRun run = Building();
			Vector3 vStart = T("BuildingCamera").position;
			run.Run("wait 19");
			Near(vStart, T("BuildingCamera").position);
			// Its actions are drawn at random: moves, and zooms, which fly as for a zoom button and hide the zoom buttons
			for (int i = 0; i < 150 && CameraMovements.m_eCurZoom == ZOOM_VALUE.ZOOM1; i++)
				run.Run("wait 1");
			Assert.NotEqual(ZOOM_VALUE.ZOOM1, CameraMovements.m_eCurZoom);
			run.Run("wait 3.5");
			Vector3 vZoom = T("BuildingCamera").position;
			Near(CameraMovements.m_eCurZoom == ZOOM_VALUE.ZOOM2 ? new Vector3(0f, 40f, -70f) : new Vector3(0f, 15f, -35f), new Vector3(0f, vZoom.y, -new Vector2(vZoom.x, vZoom.z).magnitude), 0.5f);
			Assert.Equal(-160f, T("GridZoomButtonHor").position.x, 1);
			Assert.False(Active("POI_Park"));
			// The next switches move it on; input stops them (a zoom flight under way ends first)
			for (int i = 0; i < 30 && (T("BuildingCamera").position - vZoom).magnitude <= 5f; i++)
				run.Run("wait 1");
			Assert.True((T("BuildingCamera").position - vZoom).magnitude > 5f);
			run.Run("mouse 10 10", "wait 5");
			Vector3 vStopped = T("BuildingCamera").position;
			run.Run("wait 2");
			Near(vStopped, T("BuildingCamera").position, 0.01f);
		}

		[Fact]
		public void FloorsSlideUpAndDownOneStepAtATime()
		{
			HostRun run = Building();
			for (int k = 0; k < 4; k++)
				Assert.True(Active("Building_" + k) && T("Building_" + k).position.y == 0f);
			Assert.Contains("=> True", run.Run("call - BuildingBrowser.setAppartmentPart 2", "wait 0.3"));
			Assert.True(Active("Building_3"));
			Assert.InRange(T("Building_3").position.y, 0.1f, 1.4f);
			run.Run("wait 1");
			Assert.False(Active("Building_3"));
			Assert.True(T("Building_3").position.y > 1f && Active("Building_2"));

			Assert.Contains("=> True", run.Run("call - BuildingBrowser.setAppartmentPart 3", "wait 0.2"));
			Assert.True(Active("Building_3"));
			Assert.InRange(T("Building_3").position.y, 0.1f, 1.4f);
			run.Run("wait 1");
			Assert.Equal(0f, T("Building_3").position.y, 3);
		}

		[Fact]
		public void PoiMarkerOpensItsMenuHoverSetsCursorPoiButtonTogglesVegetation()
		{
			HostRun run = Building();
			Assert.Null(Cursor.currentTexture);
			Assert.True(T("POIMenuHor").position.x < -300f);
			run.Run("clickon POI_Park");
			Assert.Same(HostRun.Find("POI_Park").GetComponent<AIpoi>().m_texOverCursor, Cursor.currentTexture);
			run.Run("wait 1");

			// The menu slides in with the POI's title and its media: two pictures loaded and a text, one below the other
			Assert.Equal(0f, T("POIMenuHor").position.x, 1);
			Assert.Equal("Park", T("TitrePOI").GetComponent<Text>().text);
			Transform pic1 = T("ImagePOI(Clone)#1"), txt = T("TextPOI(Clone)"), pic2 = T("ImagePOI(Clone)#2");
			Assert.Equal("A park at five minutes on foot.", txt.GetComponent<Text>().text);
			foreach (Transform pic in new[] { pic1, pic2 })
			{
				Assert.Equal("POIPanelScroll", pic.parent.name);
				Assert.Equal(64, pic.GetComponent<RawImage>().texture.width);
				Assert.Equal(48, pic.GetComponent<RawImage>().texture.height);
			}
			Assert.True(pic1.position.y > txt.position.y && txt.position.y > pic2.position.y);
			run.Run("mouse 5 5", "frames 2");
			Assert.Null(Cursor.currentTexture);

			// The POI button shows its target and the vegetation zones, then hides them
			Assert.False(Active("VegetationZones"));
			run.Run("ui POIButton");
			Assert.True(Active("VegetationZones") && HostRun.Find("Vegetation_Park").GetComponent<MeshRenderer>().enabled);
			run.Run("ui POIButton");
			Assert.False(Active("VegetationZones") || HostRun.Find("Vegetation_Park").GetComponent<MeshRenderer>().enabled);

			// A swipe to the left on the menu closes it
			run.Run("hover POIMenuHor", "drag 300 400 100 400 0.3", "wait 1");
			Assert.True(T("POIMenuHor").position.x < -300f);
		}

		[Fact]
		public void AmbientManagerSetsTheBuildingAndApartmentAmbientColours()
		{
			HostRun run = Building();
			AmbientManager am = HostRun.Find("AmbientManager").GetComponent<AmbientManager>();
			run.Run("call - AmbientManager.setApptAmbient");
			Assert.Equal(am.m_colApptAmbient, RenderSettings.ambientSkyColor);
			run.Run("call - AmbientManager.setBuildingAmbient");
			Assert.Equal(am.m_colBuildingAmbient, RenderSettings.ambientSkyColor);
			Assert.NotEqual(am.m_colApptAmbient, am.m_colBuildingAmbient);
		}
	}
}
