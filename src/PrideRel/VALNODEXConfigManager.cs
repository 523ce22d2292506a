/*
 * Holds the start-up settings: language, actor type, viewer type, account type, VoIP, spawn and
 * auto-load options. They are filled once, when the lazily created singleton is first read. The
 * constructor sets defaults, then looks for nucleus.ini in a folder that depends on the platform.
 * If the file exists, its key=value lines are parsed over the defaults; otherwise a commented
 * template is written and the defaults stay in effect for this run. Parsing a ViewerType line can
 * also switch off Unity VR rendering as a side effect.
 */
using System;
using UnityEngine;
using SmartLocalization;
using System.IO;
using System.Collections.Generic;

namespace PrideRel
{
	
	public class VALNODEXConfigManager
	{
		private static VALNODEXConfigManager instance;

		// --- Language
		private string _currentLanguage;
		private string _actorAvatarModel;
		private ActorType _actorType;
		private ViewerType _viewerType;
		private AccountType _accountType;
		private bool _startWithVoIP;
		/// <summary>
		/// Both keep their default values unless a SpawnInfos or AutoLoad line is parsed.
		/// _autoLoadInfos.on becomes true only when an AutoLoad line is present.
		/// </summary>
		private SpawnInfos _spawnInfos;
		private AutoLoadInfos _autoLoadInfos;

		/// <summary>
		/// The reader and writer are each opened and closed inside the constructor.
		/// </summary>
		private FileInfo ConfigFileInfo;
		private TextReader ConfigFileReader;
		private TextWriter ConfigFileWriter;


		/// <summary>
		/// On a first run these defaults stay in effect, even though the template written below
		/// sets other values, such as Language=fr and StartWithVoIP=false. Those values take effect
		/// only when the file is read on a later launch.
		/// </summary>
		public VALNODEXConfigManager( )
		{
			_currentLanguage = "En";
			_actorAvatarModel = "MercenarySoldier";
			_actorType = ActorType.FirstPerson;
			_accountType = AccountType.Normal;
			_viewerType = ViewerType.DesktopClassic;
			_startWithVoIP = true;

			String aConfigPath = Application.dataPath;

		
			// In the editor Application.dataPath is the Assets folder, so the macOS editor looks
			// two levels above it. Android uses persistentDataPath, and every other platform looks
			// one level above dataPath.
			if (Application.platform == RuntimePlatform.OSXEditor)
			{
				aConfigPath += "/../../";
			}
			else if ( Application.platform == RuntimePlatform.Android)
			{
				aConfigPath = Application.persistentDataPath;
			}
			else
			{
				aConfigPath += "/../";
			}

		ConfigFileInfo = new FileInfo(Path.Combine(aConfigPath, "nucleus.ini"));

			
			if (ConfigFileInfo != null && ConfigFileInfo.Exists)
			{
				ConfigFileReader = ConfigFileInfo.OpenText();
				if (ConfigFileReader == null)
				{
					Debug.Log("nucleus.ini not found or not readable");
				}
				else
				{
					string aLine;

					// Reads the file line by line to the end and applies each recognised key as it
					// appears.
					while ((aLine = ConfigFileReader.ReadLine()) != null)
					{
						// Only lines whose first two characters are // are skipped here. An
						// indented comment still passes, but once spaces are removed its key
						// begins with // and matches no key.
						if ( aLine.StartsWith("//") == false )
						{
							// All spaces are removed, including those inside values, so
							// "ViewerType = Desktop Classic" becomes "ViewerType=DesktopClassic".
							// Tabs are not removed.
							aLine = aLine.Replace(" ", string.Empty);
							// Each key check also requires exactly two parts, so a line with no
							// '=' or with more than one '=' is ignored. Keys and values are
							// compared case-sensitively. A later line for the same key overwrites
							// an earlier one, and an unknown value leaves the previous setting.
							string[] parts = aLine.Split('=');
							if (parts.Length > 0)
							{
								if (parts[0] == "Language" && parts.Length == 2)
								{
									// The value must exactly equal a languageCode that
									// SmartLocalization's LanguageManager reports as supported;
									// otherwise the current language is kept.
									List<SmartCultureInfo> aSuppLanguages = LanguageManager.Instance.GetSupportedLanguages();
									foreach (SmartCultureInfo aInfo in aSuppLanguages)
									{
										if (parts[1] == aInfo.languageCode)
										{
											_currentLanguage = aInfo.languageCode;
											break;
										}
									}
								}
								if (parts[0] == "ActorType" && parts.Length == 2)
								{
									if (parts[1] == "FirstPerson")
									{
										_actorType = ActorType.FirstPerson;
									}
									if (parts[1] == "ThirdPerson")
									{
										_actorType = ActorType.ThirdPerson;
									}
								}
								if (parts[0] == "ViewerType" && parts.Length == 2)
								{
									if (parts[1] == "DesktopAR")
									{
										_viewerType = ViewerType.DesktopAR;
									}
									if (parts[1] == "DesktopClassic")
									{
										_viewerType = ViewerType.DesktopClassic;
										// Choosing DesktopClassic (or CastAR below) also disables
										// VR rendering at once, while parsing is still running.
										UnityEngine.VR.VRSettings.enabled = false;
									}
									if (parts[1] == "Vive")
									{
										_viewerType = ViewerType.Vive;
									}
									if (parts[1] == "Oculus")
									{
										_viewerType = ViewerType.Oculus;
									}
									if (parts[1] == "OculusMobile")
									{
										_viewerType = ViewerType.OculusMobile;
									}
									if (parts[1] == "CastAR")
									{
										_viewerType = ViewerType.CastAR;
										UnityEngine.VR.VRSettings.enabled = false;
									}
									if (parts[1] == "MobileVR")
									{
										_viewerType = ViewerType.MobileVR;
									}
									if (parts[1] == "MobileAR")
									{
										_viewerType = ViewerType.MobileAR;
									}
									if (parts[1] == "MobileARStereo")
									{
										_viewerType = ViewerType.MobileARStereo;
									}
								}
								if (parts[0] == "AccountType" && parts.Length == 2)
								{
									if (parts[1] == "Normal")
									{
										_accountType = AccountType.Normal;
									}
									if (parts[1] == "Supervisor")
									{
										_accountType = AccountType.Supervisor;
									}
								}
								if (parts[0] == "StartWithVoIP" && parts.Length == 2)
								{
									if (parts[1] == "true")
									{
										_startWithVoIP = true;
									}
									if (parts[1] == "false")
									{
										_startWithVoIP = false;
									}
								}
								if ( parts[0] == "SpawnInfos" && parts.Length == 2 )
								{
									// Only the first character is checked. For example, R_0_4
									// splits into "R", "0", "4", giving Random mode with
									// StartIndex 0 and EndIndex 4, while P_2 gives Point mode with
									// StartIndex 2. A malformed value such as R_5 or P_x, or one
									// starting with neither R nor P, logs an error and falls back
									// to Point mode at index 0.
									if ( parts[1].StartsWith( "R" ) )
									{
										_spawnInfos.spawnMode = SpawnMode.Random;
										string[] aRandomNumberRange = parts[1].Split( '_' );
										int aStartRange = 0, aEndRange = 0;
										if ( aRandomNumberRange.Length == 3 && int.TryParse( aRandomNumberRange[1], out aStartRange ) && int.TryParse( aRandomNumberRange[2], out aEndRange ) )
										{
											_spawnInfos.StartIndex = aStartRange;
											_spawnInfos.EndIndex = aEndRange;
										}
										else
										{
											Debug.LogError( "Problem parsing SpawnInfos options, starting with spawn location 0 index" );
											_spawnInfos.spawnMode = SpawnMode.Point;
											_spawnInfos.StartIndex = 0;
										}
									}
									else if ( parts[1].StartsWith( "P" ) )
									{
										_spawnInfos.spawnMode = SpawnMode.Point;
										string[] aPointNumber = parts[1].Split( '_' );
										int aPoint = 0;
										if ( aPointNumber.Length == 2 && int.TryParse( aPointNumber[1], out aPoint ) )
										{
											_spawnInfos.StartIndex = aPoint;
										}
										else
										{
											Debug.LogError( "Problem parsing SpawnInfos options, starting with spawn location 0 index" );
											_spawnInfos.spawnMode = SpawnMode.Point;
											_spawnInfos.StartIndex = 0;
										}
									}
									else
									{
										Debug.LogError( "Problem parsing SpawnInfos options, starting with spawn location 0 index" );
										_spawnInfos.spawnMode = SpawnMode.Point;
										_spawnInfos.StartIndex = 0;
									}
								}
								if ( parts[0] == "AutoLoad" && parts.Length == 2 )
								{
									// The value is stored as a scene name as written, minus
									// spaces, with no check that such a scene exists.
									_autoLoadInfos.on = true;
									_autoLoadInfos.SceneName = parts[1];
								}
							}
						}
					}
					ConfigFileReader.Close();
				}
			}
			else
			{
				// CreateText creates the file. Only the template's uncommented lines take effect
				// when it is read on a later launch, and none of its AutoLoad lines is active.
				ConfigFileWriter = ConfigFileInfo.CreateText();
								


				ConfigFileWriter.WriteLine("//----------------------------------------------------------------------------");
				ConfigFileWriter.WriteLine("// Language decide the language used in all text generated by nucleus");
				ConfigFileWriter.WriteLine("//");
				ConfigFileWriter.WriteLine("//----------------------------------------------------------------------------");
				ConfigFileWriter.WriteLine("Language=fr");
				ConfigFileWriter.WriteLine("//Language=en");
				ConfigFileWriter.WriteLine("//Language=de");
				ConfigFileWriter.WriteLine("//");

				ConfigFileWriter.WriteLine("//----------------------------------------------------------------------------");
				ConfigFileWriter.WriteLine("// ActorType decide the avatar type to instantiate");
				ConfigFileWriter.WriteLine("// ThirdPerson FirstPerson");
				ConfigFileWriter.WriteLine("//----------------------------------------------------------------------------");
				ConfigFileWriter.WriteLine("//ActorType=ThirdPerson");
				ConfigFileWriter.WriteLine("ActorType=FirstPerson");
				ConfigFileWriter.WriteLine("//");

				ConfigFileWriter.WriteLine("//----------------------------------------------------------------------------");
				ConfigFileWriter.WriteLine("// ViewerType decide the camera type to instantiate");
				ConfigFileWriter.WriteLine("// DesktopClassic, Oculus, OculusMobile, CastAR, MobileVR, Vive");
				ConfigFileWriter.WriteLine("//----------------------------------------------------------------------------");
				ConfigFileWriter.WriteLine("ViewerType=DesktopClassic");
				ConfigFileWriter.WriteLine("//ViewerType=Vive");
				ConfigFileWriter.WriteLine("//ViewerType=Oculus");
				ConfigFileWriter.WriteLine("//ViewerType=OculusMobile");
				ConfigFileWriter.WriteLine("//ViewerType=CastAR");
				ConfigFileWriter.WriteLine("//ViewerType=MobileVR");
				ConfigFileWriter.WriteLine("//ViewerType=DesktopAR");
				ConfigFileWriter.WriteLine("//ViewerType=MobileAR");
				ConfigFileWriter.WriteLine("//ViewerType=MobileARStereo");
				ConfigFileWriter.WriteLine("//");

				ConfigFileWriter.WriteLine("//----------------------------------------------------------------------------");
				ConfigFileWriter.WriteLine("// AccountType decide the level of functionnalities of a user");
				ConfigFileWriter.WriteLine("// Guest, Normal, Supervisor, Dev");
				ConfigFileWriter.WriteLine("//----------------------------------------------------------------------------");
				ConfigFileWriter.WriteLine("AccountType=Normal");
				ConfigFileWriter.WriteLine("//AccountType=Supervisor");
				ConfigFileWriter.WriteLine("//");

				ConfigFileWriter.WriteLine("//----------------------------------------------------------------------------");
				ConfigFileWriter.WriteLine("// Other settings relative to the user account");
				ConfigFileWriter.WriteLine("//----------------------------------------------------------------------------");
				ConfigFileWriter.WriteLine("//StartWithVoIP=true");
				ConfigFileWriter.WriteLine("StartWithVoIP=false");
				ConfigFileWriter.WriteLine("//");

				ConfigFileWriter.WriteLine("//----------------------------------------------------------------------------");
				ConfigFileWriter.WriteLine("// Spawn infos");
				ConfigFileWriter.WriteLine("// where the user spawn when connecting, index of the spawn point or random with range");
				ConfigFileWriter.WriteLine("// ex: SpawnInfos=P_2");
				ConfigFileWriter.WriteLine("// ex: SpawnInfos=R_0_4");
				ConfigFileWriter.WriteLine("//----------------------------------------------------------------------------");				
				ConfigFileWriter.WriteLine("SpawnInfos=R_0_4");
				ConfigFileWriter.WriteLine("//");

				ConfigFileWriter.WriteLine("//----------------------------------------------------------------------------");
				ConfigFileWriter.WriteLine("// Auto load a metaverse");
				ConfigFileWriter.WriteLine("// For now ");
				ConfigFileWriter.WriteLine("//----------------------------------------------------------------------------");
				ConfigFileWriter.WriteLine("//AutoLoad=Metaverse");
				ConfigFileWriter.WriteLine("//AutoLoad=MetaverseMekanisk");
				ConfigFileWriter.WriteLine("//AutoLoad=MetaverseZennerix");
				ConfigFileWriter.WriteLine("//AutoLoad=MetaverseISS");

				ConfigFileWriter.Close();
			}
		}

		/// <summary>
		/// The first read runs the constructor, including its file I/O; later reads return the same
		/// object.
		/// </summary>
		public static VALNODEXConfigManager Instance
		{
			get
			{
				if ( instance == null )
				{
					instance = new VALNODEXConfigManager();
				}
				return instance;
			}
		}

		/// <summary>
		/// This is the only setting that can change after construction. The setter neither
		/// validates the value nor writes it back to the file.
		/// </summary>
		public string CurrentLanguage
		{
			get
			{
				return _currentLanguage;
			}

			set
			{
				_currentLanguage = value; 
			}
		}

		/// <summary>
		/// No ini key sets this, so it always returns the constructor default.
		/// </summary>
		public string actorAvatarModele
		{
			get
			{
				return _actorAvatarModel;
			}
		}

		public ActorType actorType
		{
			get
			{
				return _actorType;
			}
		}

		public ViewerType viewerType
		{
			get
			{
				return _viewerType;
			}
		}

		public AccountType accountType
		{
			get
			{
				return _accountType;
			}
		}

		public bool StartWithVoIP
		{
			get
			{
				return _startWithVoIP;
			}
		}

		public SpawnInfos spawnInfos
		{
			get { return _spawnInfos; }
		}

		public AutoLoadInfos autoLoadInfos
		{
			get { return _autoLoadInfos; }
		}
	}
}
