/*
 * Points the reference fonts and atlases used by the current scene at replacements for the
 * screen's resolution when the scene wakes. Screens at least 1080 pixels high use the "hd" set,
 * others "sd". A level whose name maps to a job type gets the minigame, tutorial and job atlases;
 * any other level gets atlases picked from its name. Each load overload fills fields that the
 * matching SetAtlases overload then reads, so both must list the same atlases and run in that
 * order. Fields not loaded for this scene stay null.
 */
using UnityEngine;
using System.Text;

public class SwapAtlases : MonoBehaviour {
	/// <summary>
	/// Font names, turned into paths by GetRefPath and GetReplacementPath like the atlas names
	/// below.
	/// </summary>
	private const string FONT_WHITE_NAME = "font_white";
	private const string FONT_SCORE_NAME = "font_bigScore";
	private const string FONT_GOLD_NAME = "font_gold";
	private const string FONT_PROMO_NAME = "font_promo";
	private const string FONT_LEGAL_NAME = "font_legal";
	
	/// <summary>
	/// Each atlas name is the base of both its reference path and its replacement path; atlas_city
	/// gives Atlases/ref/atlas_city_ref and Atlases/hd/atlas_city_hd.
	/// </summary>
	private const string ATLAS_AIRPLANE_NAME = "atlas_airplane";
	private const string ATLAS_ARCTIC_NAME = "atlas_arctic";
	private const string ATLAS_CHASE_NAME = "atlas_chase";
	private const string ATLAS_COASTGUARD_NAME = "atlas_coastguard";
	private const string ATLAS_EMERGENCY_NAME = "atlas_emergency";
	private const string ATLAS_FIRE_NAME = "atlas_fire";
	private const string ATLAS_RACER_NAME = "atlas_racer";
	private const string ATLAS_RAID_NAME = "atlas_raid";
	private const string ATLAS_TRAIN_NAME = "atlas_train";
	private const string ATLAS_SWAMP_NAME = "atlas_swamp";
	private const string ATLAS_DRAGRACE_NAME = "atlas_dragrace";
	private const string ATLAS_DEMOLITION_NAME = "atlas_demolition";
	private const string ATLAS_TREASUREHUNTER_NAME = "atlas_treasurehunter";
	private const string ATLAS_SPACE_NAME = "atlas_space";
	private const string ATLAS_FONTS_NAME = "atlas_font";
	private const string ATLAS_BUILDABLES_NAME = "atlas_buildables";
	private const string ATLAS_CITY_NAME = "atlas_city";
	private const string ATLAS_JOBS_NAME = "atlas_jobs";
	private const string ATLAS_LOADING_NAME = "atlas_loading";
	private const string ATLAS_MINIGAMES_NAME = "atlas_minigames";
	private const string ATLAS_MISSIONS_NAME = "atlas_missions";
	private const string ATLAS_PLAZA_NAME = "atlas_plaza";
	private const string ATLAS_PROMO_NAME = "atlas_promo";
	private const string ATLAS_SHOWROOM_NAME = "atlas_showroom";
	private const string ATLAS_TUTORIAL_NAME = "atlas_tutorial";
	private const string ATLAS_CITYHUB_NAME = "atlas_cityhub";
	private const string ATLAS_SCANNER_NAME = "atlas_scanner";
	private const string ATLAS_KILLSWITCH_NAME = "atlas_killswitch";
		
	/// <summary>
	/// Reference fonts, loaded for every scene by loadRefFonts and redirected by setFontAtlases.
	/// </summary>
	private UIFont m_font_white_ref;
	private UIFont m_font_score_ref;
	private UIFont m_font_gold_ref;
	private UIFont m_font_legal_ref;
	private UIFont m_font_promo_ref;
	
	/// <summary>
	/// Reference atlases; only those loaded for the current scene are non-null, and GetRefAtlases
	/// returns the job ones.
	/// </summary>
	private UIAtlas m_atlas_airplane_ref;
	private UIAtlas m_atlas_arctic_ref;
	private UIAtlas m_atlas_chase_ref;
	private UIAtlas m_atlas_coastguard_ref;
	private UIAtlas m_atlas_emergency_ref;
	private UIAtlas m_atlas_fire_ref;
	private UIAtlas m_atlas_racer_ref;
	private UIAtlas m_atlas_raid_ref;
	private UIAtlas m_atlas_train_ref;
	private UIAtlas m_atlas_swamp_ref;
	private UIAtlas m_atlas_dragrace_ref;
	private UIAtlas m_atlas_demolition_ref;
	private UIAtlas m_atlas_treasurehunter_ref;
	private UIAtlas m_atlas_space_ref;
	private UIAtlas m_atlas_fonts_ref;
	private UIAtlas m_atlas_buildables_ref;
	private UIAtlas m_atlas_city_ref;
	private UIAtlas m_atlas_jobs_ref;
	private UIAtlas m_atlas_loading_ref;
	private UIAtlas m_atlas_minigames_ref;
	private UIAtlas m_atlas_missions_ref;
	private UIAtlas m_atlas_plaza_ref;
	private UIAtlas m_atlas_promo_ref;
	private UIAtlas m_atlas_showroom_ref;
	private UIAtlas m_atlas_tutorial_ref;
	private UIAtlas m_atlas_cityhub_ref;
	private UIAtlas m_atlas_scanner_ref;
	private UIAtlas m_atlas_killswitch_ref;
	
	/// <summary>
	/// Holds "hd" or "sd" once Awake runs; it must be set before any replacement path is built.
	/// </summary>
	private string m_resolution = string.Empty;
	
	private void Awake ()
	{		
		// A screen 1080 pixels high gets "hd"; one 1079 or 720 pixels high gets "sd".
		m_resolution = Screen.height >= 1080 ? "hd" : "sd";
		
		//font stuff
		loadRefFonts();
		
		// The name of the scene being woken selects both the job type and the name-based atlases.
		string level_name = Application.loadedLevelName;
		
		// JobType.None means the level is not a job minigame, so atlases are chosen from the level
		// name instead.
		JobType type = Job.GetTypeFromLevelName(level_name);
		if(type == JobType.None)
		{
			LoadRefAtlases(level_name);
			SetAtlases(level_name);	
		}
		else
		{
			LoadRefAtlases(type);
			SetAtlases(type);
		}
	}
	
	/// <summary>
	/// Builds the Resources path of a reference asset: "font_gold" becomes
	/// "Atlases/ref/font_gold_ref".
	/// </summary>
	private static string GetRefPath(string atlasName)
	{
		StringBuilder refpath = new StringBuilder(string.Empty);
		refpath.Append("Atlases/ref/");
		refpath.Append(atlasName);
		refpath.Append("_ref");
		
		return refpath.ToString();
	}
	
	/// <summary>
	/// Builds the Resources path of the replacement for the current resolution: "atlas_jobs" with
	/// "sd" becomes "Atlases/sd/atlas_jobs_sd".
	/// </summary>
	private string GetReplacementPath(string atlasName)
	{
		StringBuilder replacepath = new StringBuilder(string.Empty);
		replacepath.Append("Atlases/");
		replacepath.Append(m_resolution);
		replacepath.Append("/");
		replacepath.Append(atlasName);
		replacepath.Append("_");
		replacepath.Append(m_resolution);
		
		return replacepath.ToString();
	}
	
	/// <summary>
	/// Loads reference atlases for a level that is not a job. The fonts atlas is loaded for every
	/// such level, and the rest depend on the name. The checks are independent, so one name can
	/// match several of them.
	/// </summary>
	private void LoadRefAtlases(string levelName)
	{
		m_atlas_fonts_ref = Resources.Load(GetRefPath(ATLAS_FONTS_NAME), typeof(UIAtlas)) as UIAtlas;
		
		// These are case-sensitive substring matches: any level name containing "Preloader" or
		// "Loading" gets the loading and killswitch atlases.
		if(levelName.IndexOf("Preloader") != -1 || levelName.IndexOf("Loading") != -1)
		{
			m_atlas_loading_ref = Resources.Load(GetRefPath(ATLAS_LOADING_NAME), typeof(UIAtlas)) as UIAtlas;
			m_atlas_killswitch_ref = Resources.Load(GetRefPath(ATLAS_KILLSWITCH_NAME), typeof(UIAtlas)) as UIAtlas;
		}
		
		if(levelName.IndexOf("Scan") != -1)
		{
			m_atlas_scanner_ref = Resources.Load(GetRefPath(ATLAS_SCANNER_NAME), typeof(UIAtlas)) as UIAtlas;
		}
		
		// These are exact matches, so "City_Mobile" gets only the cityhub atlas below.
		if(levelName == "City" || levelName == "Arctic")
		{
			m_atlas_buildables_ref = Resources.Load(GetRefPath(ATLAS_BUILDABLES_NAME), typeof(UIAtlas)) as UIAtlas;
			m_atlas_city_ref = Resources.Load(GetRefPath(ATLAS_CITY_NAME), typeof(UIAtlas)) as UIAtlas;
			m_atlas_jobs_ref = Resources.Load(GetRefPath(ATLAS_JOBS_NAME), typeof(UIAtlas)) as UIAtlas;
			m_atlas_promo_ref = Resources.Load(GetRefPath(ATLAS_PROMO_NAME), typeof(UIAtlas)) as UIAtlas;
		}
		
		// On this path only the City level loads the tutorial atlas; job levels load it in the
		// other overload.
		if(levelName == "City")
		{
			m_atlas_missions_ref = Resources.Load(GetRefPath(ATLAS_MISSIONS_NAME), typeof(UIAtlas)) as UIAtlas;
			m_atlas_tutorial_ref = Resources.Load(GetRefPath(ATLAS_TUTORIAL_NAME), typeof(UIAtlas)) as UIAtlas;
		}
		
		if(levelName == "Plaza")
		{
			m_atlas_plaza_ref = Resources.Load(GetRefPath(ATLAS_PLAZA_NAME), typeof(UIAtlas)) as UIAtlas;
		}
		
		// Garage also loads buildables, which City and Arctic load above.
		if(levelName == "Garage")
		{
			m_atlas_buildables_ref = Resources.Load(GetRefPath(ATLAS_BUILDABLES_NAME), typeof(UIAtlas)) as UIAtlas;
			m_atlas_showroom_ref = Resources.Load(GetRefPath(ATLAS_SHOWROOM_NAME), typeof(UIAtlas)) as UIAtlas;
		}
		
		if(levelName == "City_Mobile")
		{
			m_atlas_cityhub_ref = Resources.Load(GetRefPath(ATLAS_CITYHUB_NAME), typeof(UIAtlas)) as UIAtlas;
		}
	}
	
	/// <summary>
	/// Loads reference atlases for a job minigame: the tutorial, minigames and fonts atlases
	/// always, plus the one atlas of the given type.
	/// </summary>
	private void LoadRefAtlases(JobType type)
	{
		// Load default items.
		m_atlas_tutorial_ref = Resources.Load(GetRefPath(ATLAS_TUTORIAL_NAME), typeof(UIAtlas)) as UIAtlas;
		
		m_atlas_minigames_ref = Resources.Load(GetRefPath(ATLAS_MINIGAMES_NAME), typeof(UIAtlas)) as UIAtlas;
		m_atlas_fonts_ref = Resources.Load(GetRefPath(ATLAS_FONTS_NAME), typeof(UIAtlas)) as UIAtlas;
		
		// Types without a case load no job atlas, and GetRefAtlases returns null for them.
		switch(type)
		{
			case JobType.Police:
				m_atlas_chase_ref = Resources.Load(GetRefPath(ATLAS_CHASE_NAME), typeof(UIAtlas)) as UIAtlas;
				break;

			case JobType.Fire:
				m_atlas_fire_ref = Resources.Load(GetRefPath(ATLAS_FIRE_NAME), typeof(UIAtlas)) as UIAtlas;
				break;

			case JobType.CoastGuard:
				m_atlas_coastguard_ref = Resources.Load(GetRefPath(ATLAS_COASTGUARD_NAME), typeof(UIAtlas)) as UIAtlas;
				break;
				
			case JobType.Airport:
				m_atlas_airplane_ref = Resources.Load(GetRefPath(ATLAS_AIRPLANE_NAME), typeof(UIAtlas)) as UIAtlas;
				break;

			case JobType.Racer:
				m_atlas_racer_ref = Resources.Load(GetRefPath(ATLAS_RACER_NAME), typeof(UIAtlas)) as UIAtlas;
				break;
			
			case JobType.Emergency:
				m_atlas_emergency_ref = Resources.Load(GetRefPath(ATLAS_EMERGENCY_NAME), typeof(UIAtlas)) as UIAtlas;
				break;

			case JobType.Raid:
				m_atlas_raid_ref = Resources.Load(GetRefPath(ATLAS_RAID_NAME), typeof(UIAtlas)) as UIAtlas;
				break;

			case JobType.Arctic:
				m_atlas_arctic_ref = Resources.Load(GetRefPath(ATLAS_ARCTIC_NAME), typeof(UIAtlas)) as UIAtlas;
				break;
				
			case JobType.Train:
				m_atlas_train_ref = Resources.Load(GetRefPath(ATLAS_TRAIN_NAME), typeof(UIAtlas)) as UIAtlas;
				break;
							
			case JobType.Swamp:
				m_atlas_swamp_ref = Resources.Load(GetRefPath(ATLAS_SWAMP_NAME), typeof(UIAtlas)) as UIAtlas;
				break;

			case JobType.DragRace:
				m_atlas_dragrace_ref = Resources.Load(GetRefPath(ATLAS_DRAGRACE_NAME), typeof(UIAtlas)) as UIAtlas;
				break;
			
			case JobType.Demolition:
				m_atlas_demolition_ref = Resources.Load(GetRefPath(ATLAS_DEMOLITION_NAME), typeof(UIAtlas)) as UIAtlas;
				break;
				
			case JobType.TreasureHunter:
				m_atlas_treasurehunter_ref = Resources.Load(GetRefPath(ATLAS_TREASUREHUNTER_NAME), typeof(UIAtlas)) as UIAtlas;
				break;
				
			case JobType.SPACE:
				m_atlas_space_ref = Resources.Load(GetRefPath(ATLAS_SPACE_NAME), typeof(UIAtlas)) as UIAtlas;
				break;
		}
	}
	
	/// <summary>
	/// Returns the reference atlas of a job type. It returns null for a type with no case, or for
	/// one whose atlas was not loaded in this scene's Awake. Awake loads at most one job atlas, so
	/// every other job type gives null.
	/// </summary>
	public UIAtlas GetRefAtlases(JobType type)
	{
		switch(type)
		{
			case JobType.Police:
				return m_atlas_chase_ref;

			case JobType.Fire:
				return m_atlas_fire_ref;

			case JobType.CoastGuard:
				return m_atlas_coastguard_ref;
				
			case JobType.Airport:
				return m_atlas_airplane_ref;

			case JobType.Racer:
				return m_atlas_racer_ref;
			
			case JobType.Emergency:
				return m_atlas_emergency_ref;

			case JobType.Raid:
				return m_atlas_raid_ref;

			case JobType.Arctic:
				return m_atlas_arctic_ref;
				
			case JobType.Train:
				return m_atlas_train_ref;
							
			case JobType.Swamp:
				return m_atlas_swamp_ref;

			case JobType.DragRace:
				return m_atlas_dragrace_ref;
			
			case JobType.Demolition:
				return m_atlas_demolition_ref;
				
			case JobType.TreasureHunter:
				return m_atlas_treasurehunter_ref;
				
			case JobType.SPACE:
				return m_atlas_space_ref;
		}
		
		return null;
	}
	
	/// <summary>
	/// Loads the five reference fonts; this happens in every scene, before either atlas path runs.
	/// </summary>
	private void loadRefFonts()
	{
		m_font_white_ref = (UIFont)Resources.Load(GetRefPath(FONT_WHITE_NAME), typeof(UIFont));
		m_font_score_ref = (UIFont)Resources.Load(GetRefPath(FONT_SCORE_NAME), typeof(UIFont));
		m_font_gold_ref = (UIFont)Resources.Load(GetRefPath(FONT_GOLD_NAME), typeof(UIFont));
		m_font_legal_ref = (UIFont)Resources.Load(GetRefPath(FONT_LEGAL_NAME), typeof(UIFont));
		m_font_promo_ref = (UIFont)Resources.Load(GetRefPath(FONT_PROMO_NAME), typeof(UIFont));
	}
	
	/// <summary>
	/// Looks up the replacement prefab for textureName at the current resolution and makes the
	/// atlas draw from it. If no prefab exists at that path, the reference is left as it was.
	/// </summary>
	private void SetReplacementAtlas(UIAtlas atlas, string textureName)
	{		
		// The replacement is loaded as a GameObject prefab and its UIAtlas component is taken,
		// whereas the reference was loaded as a UIAtlas directly.
		GameObject loaded_atlas = (GameObject)Resources.Load(GetReplacementPath(textureName), typeof(GameObject));
		
		if(loaded_atlas == null)
		{
			return;
		}
		
		atlas.replacement = loaded_atlas.GetComponent<UIAtlas>();
		
		// hd replacements get pixelSize 0.5, so a sprite 200 pixels wide in the atlas is sized as
		// 100; sd keeps 1.
		atlas.pixelSize = (m_resolution == "hd") ? 0.5f : 1f;
	}
	
	/// <summary>
	/// Font counterpart of SetReplacementAtlas; it swaps only the replacement and leaves pixelSize
	/// as it was.
	/// </summary>
	private void SetFontReplacementAtlas(UIFont atlas, string textureName)
	{	
		GameObject loaded_atlas = (GameObject)Resources.Load(GetReplacementPath(textureName), typeof(GameObject));
	
		if(loaded_atlas == null)
		{
			return;
		}
		
		atlas.replacement = loaded_atlas.GetComponent<UIFont>();
	}
	
	/// <summary>
	/// Applies replacements for a level that is not a job, using the same name checks as
	/// LoadRefAtlases(string), so each field used here was loaded there.
	/// </summary>
	private void SetAtlases(string levelName)
	{
		setFontAtlases();
		
		// The fonts atlas is replaced for every level on this path, before the name checks.
		SetReplacementAtlas(m_atlas_fonts_ref, ATLAS_FONTS_NAME);
		
		if(levelName.IndexOf("Preloader") != -1 || levelName.IndexOf("Loading") != -1)
		{
			SetReplacementAtlas(m_atlas_loading_ref, ATLAS_LOADING_NAME);
			SetReplacementAtlas(m_atlas_killswitch_ref, ATLAS_KILLSWITCH_NAME);
		}
		
		if(levelName.IndexOf("Scan") != -1)
		{
			SetReplacementAtlas(m_atlas_scanner_ref, ATLAS_SCANNER_NAME);
		}
		
		if(levelName == "City" || levelName == "Arctic")
		{
			SetReplacementAtlas(m_atlas_buildables_ref, ATLAS_BUILDABLES_NAME);
			SetReplacementAtlas(m_atlas_city_ref, ATLAS_CITY_NAME);
			SetReplacementAtlas(m_atlas_jobs_ref, ATLAS_JOBS_NAME);
			SetReplacementAtlas(m_atlas_promo_ref, ATLAS_PROMO_NAME);
		}
		
		if(levelName == "City")
		{
			SetReplacementAtlas(m_atlas_missions_ref, ATLAS_MISSIONS_NAME);
			SetReplacementAtlas(m_atlas_tutorial_ref, ATLAS_TUTORIAL_NAME);
		}
		
		if(levelName == "Plaza")
		{
			SetReplacementAtlas(m_atlas_plaza_ref, ATLAS_PLAZA_NAME);
		}
		
		if(levelName == "Garage")
		{
			SetReplacementAtlas(m_atlas_showroom_ref, ATLAS_SHOWROOM_NAME);
			SetReplacementAtlas(m_atlas_buildables_ref, ATLAS_BUILDABLES_NAME);
		}
		
		if(levelName == "City_Mobile")
		{
			SetReplacementAtlas(m_atlas_cityhub_ref, ATLAS_CITYHUB_NAME);
		}
	}
	
	/// <summary>
	/// Applies replacements for a job minigame: the minigames and tutorial atlases first, then the
	/// job's own atlas, with cases matching LoadRefAtlases(JobType).
	/// </summary>
	private void SetAtlases(JobType type)
	{
		setFontAtlases();
		
		// These two are replaced for every job type, including types with no case below.
		SetReplacementAtlas(m_atlas_minigames_ref, ATLAS_MINIGAMES_NAME);
		
		SetReplacementAtlas(m_atlas_tutorial_ref, ATLAS_TUTORIAL_NAME);
		
		switch(type)
		{
			case JobType.Police:
				SetReplacementAtlas(m_atlas_chase_ref, ATLAS_CHASE_NAME);
				break;

			case JobType.Fire:
				SetReplacementAtlas(m_atlas_fire_ref, ATLAS_FIRE_NAME);
				break;

			case JobType.CoastGuard:
				SetReplacementAtlas(m_atlas_coastguard_ref, ATLAS_COASTGUARD_NAME);
				break;
				
			case JobType.Airport:
				SetReplacementAtlas(m_atlas_airplane_ref, ATLAS_AIRPLANE_NAME);
				break;

			case JobType.Racer:
				SetReplacementAtlas(m_atlas_racer_ref, ATLAS_RACER_NAME);
				break;
			
			case JobType.Emergency:
				SetReplacementAtlas(m_atlas_emergency_ref, ATLAS_EMERGENCY_NAME);
				break;

			case JobType.Raid:
				SetReplacementAtlas(m_atlas_raid_ref, ATLAS_RAID_NAME);
				break;

			case JobType.Arctic:
				SetReplacementAtlas(m_atlas_arctic_ref, ATLAS_ARCTIC_NAME);
				break;
				
			case JobType.Train:
				SetReplacementAtlas(m_atlas_train_ref, ATLAS_TRAIN_NAME);
				break;
							
			case JobType.Swamp:
				SetReplacementAtlas(m_atlas_swamp_ref, ATLAS_SWAMP_NAME);
				break;

			case JobType.DragRace:
				SetReplacementAtlas(m_atlas_dragrace_ref, ATLAS_DRAGRACE_NAME);
				break;
			
			case JobType.Demolition:
				SetReplacementAtlas(m_atlas_demolition_ref, ATLAS_DEMOLITION_NAME);
				break;
				
			case JobType.TreasureHunter:
				SetReplacementAtlas(m_atlas_treasurehunter_ref, ATLAS_TREASUREHUNTER_NAME);
				break;
				
			case JobType.SPACE:
				SetReplacementAtlas(m_atlas_space_ref, ATLAS_SPACE_NAME);
				break;
		}
	}
	
	/// <summary>
	/// Redirects the five reference fonts loaded by loadRefFonts; both SetAtlases overloads call it
	/// first.
	/// </summary>
	private void setFontAtlases()
	{
		SetFontReplacementAtlas(m_font_white_ref, FONT_WHITE_NAME);
		SetFontReplacementAtlas(m_font_score_ref, FONT_SCORE_NAME);
		SetFontReplacementAtlas(m_font_gold_ref, FONT_GOLD_NAME);
		SetFontReplacementAtlas(m_font_legal_ref, FONT_LEGAL_NAME);
		SetFontReplacementAtlas(m_font_promo_ref, FONT_PROMO_NAME);
	}
}
