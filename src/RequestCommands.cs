/*
 * Defines the request commands that go into the request queue and the responses the server returns
 * for them; each command's public fields hold the values of its request. Most pairs carry only
 * data. Commands that override ServerResponded cast the generic response to their own type with
 * as, apply it to client state such as the user, mysteries, credentials or metadata, and then call
 * the base handler.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Collects the results of a finished battle; the reward dictionaries and tutorial chain list start
/// empty so callers can add to them directly.
/// </summary>
public class BattleReportCommand : RequestCommand
{
	public BattleReportCommand()
	{
	}
	
	public string		regionName;
	public string		levelNumber;
	public string		distressName;
	public int			gameDifficultyId;
	public bool			won;
	public string		loseReason;
	public int			revives;
	public int			stars;
	public double		battleDuration;
	public int			experience;
	public int			enemiesKilled;
	public int			maxComboCount;
	public float		totalHealthDamage;
	public int			totalHitsTaken;
	public int			totalMisses;
	public string		currentHero;
	public int			currentHeroRating;
	public int			moduleAbilityCooldown;
	public float		playerHealthAndArmorFraction;
	public float		playedUserTimeScaleMultiplier;
	public float		newUserTimeScaleMultiplier;
	public float		frameRate;

	public Dictionary<string, int>
						winOnlyRewards				= new Dictionary<string, int>();
	public Dictionary<string, int>
						neutralRewards				= new Dictionary<string, int>();

	public List<string>	completedTutorialChains		= new List<string>();

	public override void ServerResponded( RequestResponse response )
	{
		BattleReportResponse battleReportResponse = response as BattleReportResponse;

		// Even if we're rolled back during battle report, carry over the user data
		// (including defeated enemies, rewards you might have acquired, etc.)
		if ( !battleReportResponse.success && battleReportResponse.user != null ) {
			// Assigning through Session.User also raises the UserSet event.
			Session.User = battleReportResponse.user;
		}

		base.ServerResponded(response);
	}

	/// <summary>
	/// Records the chain both in this report and in the local user's completed set, recreating
	/// either collection if it has been set to null. Duplicates behave differently: calling twice
	/// with the same name adds it to the list twice but leaves one entry in the set.
	/// </summary>
	public void SaveTutorialChainCompletion( string chainName )
	{
		if ( completedTutorialChains == null )
			completedTutorialChains = new List<string>();
		completedTutorialChains.Add( chainName );

		if ( User.Instance.tutorialsCompleted == null )
			User.Instance.tutorialsCompleted = new HashSet<string>();
		User.Instance.tutorialsCompleted.Add( chainName );
	}
}

public class BattleReportResponse : RequestResponse
{
	/// <summary>
	/// Can be filled even on a failed response; BattleReportCommand adopts it in that case.
	/// </summary>
	public User	user;
}
	
public class BattleStartCommand : RequestCommand
{
	public string levelNumber;
	public int gameDifficultyId;
}

public class BattleStartResponse : RequestResponse
{
}
	
public class BuildArmorCommand : RequestCommand
{
	public string				armorName;
}

public class BuildArmorResponse : RequestResponse
{
}

public class BuildHeroCommand : RequestCommand
{
	public string				heroName;
}

public class BuildHeroResponse : RequestResponse
{
}

public class BuildModuleCommand : RequestCommand
{
	public string				moduleName;
}
	
public class BuildModuleResponse : RequestResponse
{
}

public class GetTransferTokenCommand : RequestCommand
{
	public GetTransferTokenCommand()
	{
		
	}
}

public class GetTransferTokenResponse : RequestResponse
{
	public string transferToken;
}

/// <summary>
/// Queued by Network after a provider login succeeds with sendCommand set.
/// </summary>
public class LinkProfileCommand : RequestCommand
{
	public NetworkId networkId;
	public string networkUid;
	public string networkToken;
	
	public override void ServerResponded( RequestResponse response )
	{
		LinkProfileResponse linkProfileResponse = response as LinkProfileResponse;
		
		// Only a successful response replaces and saves the account settings and credentials; on
		// failure local state is left as it was.
		if ( response.success )
		{
			User.Instance.accountSettings = linkProfileResponse.accountSettings;
			Session.credentials = linkProfileResponse.credentials;
			Session.credentials.Save();
		}
		
		base.ServerResponded( response );
	}
}

public class LinkProfileResponse : RequestResponse
{
	public Credentials credentials;
	public AccountSettings accountSettings;
}
	
public class PostCustomEventCommand : RequestCommand
{
	public string eventName;
	public string eventData;
}

public class PostCustomEventResponse : RequestResponse
{
}

public class PostErrorEventCommand : RequestCommand
{
	public string errorType;
	public string errorCode;
	public string errorDetail;
}

public class PostErrorEventResponse : RequestResponse
{
}

public class PurchaseCommand : RequestCommand
{
	public string itemPriceId;
	public string category;
}

public class PurchaseResponse : RequestResponse
{
}
	
public class PurchaseHeroUpsellMysteryCommand : RequestCommand
{
	public string heroName;
	public string mysteryName;

	public override void ServerResponded( RequestResponse response )
	{
		var purchaseMysteryResponse = response as PurchaseHeroUpsellMysteryResponse;
		// Looked up by hero name before the update below, so the dialog uses the definition as it
		// was at purchase time; a missing name gives null.
		var mysteryDef = User.Instance.heroUpsellMysteries.ValueForKey( heroName, null );

		if ( purchaseMysteryResponse.newHeroUpsellMysteries != null )
			User.Instance.UpdateHeroUpsellMysteries( purchaseMysteryResponse.newHeroUpsellMysteries );

		ItemDefinition itemDefinition = MetaData.Instance.itemDefinitions.ValueForKey( purchaseMysteryResponse.itemReceivedName );
		// The item is granted and shown only when its name is a known item definition and the
		// count is non-zero; a negative count also passes this check.
		if ( itemDefinition != null && purchaseMysteryResponse.itemReceivedCount != 0 )
		{
			User.Instance.UpdateItemCount( itemDefinition, purchaseMysteryResponse.itemReceivedCount, "Purchase Mystery" );
			DialogController.Get<ItemObtainedFromChestDialogController>().Show
			(
				purchaseMysteryResponse.itemReceivedName,
				purchaseMysteryResponse.itemReceivedCount,
				mysteryDef.iconName,
				mysteryDef.special,
				null
			);
		}

		base.ServerResponded(response);
	}
}

public class PurchaseHeroUpsellMysteryResponse : RequestResponse
{
	public Dictionary<string, MysteryDefinition> newHeroUpsellMysteries;
	public string itemReceivedName;
	public int itemReceivedCount;
}

public class PurchaseMysteryCommand : RequestCommand
{
	public int mysteryIndex;
	public string mysteryName;

	public override void ServerResponded( RequestResponse response )
	{
		var purchaseMysteryResponse = response as PurchaseMysteryResponse;
		// Taken by index before UpdateMysteries runs, so the dialog shows the mystery that was
		// bought, not whatever now sits at that index.
		var mysteryDef = User.Instance.mysteries.ElementAtIndex( mysteryIndex );

		if ( purchaseMysteryResponse.newMysteries != null )
			User.Instance.UpdateMysteries( purchaseMysteryResponse.newMysteries );
		// The refresh time is always overwritten, even when the response brings no new mysteries.
		User.Instance.mysteryNextRefreshTime = purchaseMysteryResponse.mysteryNextRefreshTime;

		ItemDefinition itemDefinition = MetaData.Instance.itemDefinitions.ValueForKey( purchaseMysteryResponse.itemReceivedName );
		if ( itemDefinition != null && purchaseMysteryResponse.itemReceivedCount != 0 )
		{
			User.Instance.UpdateItemCount( itemDefinition, purchaseMysteryResponse.itemReceivedCount, "Purchase Mystery" );
			DialogController.Get<ItemObtainedFromChestDialogController>().Show
			(
				purchaseMysteryResponse.itemReceivedName,
				purchaseMysteryResponse.itemReceivedCount,
				mysteryDef.iconName,
				mysteryDef.special,
				null
			);
		}

		base.ServerResponded(response);
	}
}

public class PurchaseMysteryResponse : RequestResponse
{
	public List<MysteryDefinition> newMysteries;
	public string itemReceivedName;
	public int itemReceivedCount;
	public double mysteryNextRefreshTime;
}
	
public class RateCommand : RequestCommand
{
	public int		rating;
	public bool		cancelled;
	public bool		never;
	public bool		rateWithButton;

	/// <summary>
	/// Message and URL are handled independently, so a response can show the dialog and open the
	/// link together.
	/// </summary>
	public override void ServerResponded( RequestResponse response )
	{
		RateResponse rateResponse = response as RateResponse;
		
		if ( rateResponse.message != null )
		{
			DialogController.Get<GenericDialogController>().ShowWithMessage( rateResponse.message, "CONTINUE", null, null, true );
		}
		
		if ( rateResponse.url != null )
		{
			UnityEngine.Application.OpenURL( rateResponse.url );
		}
		
		base.ServerResponded( response );
	}
}
	
public class RateResponse : RequestResponse
{
	public string	url;
	public string	message;
}
	
public class RefreshMysteriesCommand : RequestCommand
{
	public override void ServerResponded( RequestResponse response )
	{
		RefreshMysteriesResponse refreshMysteriesResponse = response as RefreshMysteriesResponse;
		
		if ( refreshMysteriesResponse.newMysteries != null )
			User.Instance.UpdateMysteries( refreshMysteriesResponse.newMysteries );
		// As with purchases, the refresh time is set whether or not new mysteries came back.
		User.Instance.mysteryNextRefreshTime = refreshMysteriesResponse.mysteryNextRefreshTime;
		
		base.ServerResponded( response );
	}
}

public class RefreshMysteriesResponse : RequestResponse
{
	public List<MysteryDefinition> newMysteries;
	public double mysteryNextRefreshTime;
}
	
public class ReplenishEnergyCommand : RequestCommand
{
	public ReplenishEnergyCommand()
	{
		// Runs in the constructor, so the local energy refill happens whenever the command object
		// is created, whatever the server later answers.
		EnergyItemDefinition.ReplenishEnergy();
	}
}
	
public class ReplenishEnergyResponse : RequestResponse
{
}
	
public class RequestDataCommand : RequestCommand
{
    public int dataVersion;
    public bool cachedMetaDataExists;

    public RequestDataCommand()
	{
        // A dataVersion of -1 is sent when there are no cached system constants or the cached
        // client constants differ from the current ones; otherwise the cached version is sent. For
        // example, if the cached constants match and hold dataVersion 12, the request sends 12.
        if ( Session.systemConstants == null || !CacheData<ClientConstants>.Load().Equals( ClientConstants.Instance ) )
            dataVersion = -1;
        else
            dataVersion = Session.systemConstants.dataVersion;

        // Tells the server whether usable metadata is already cached on the client.
        cachedMetaDataExists = ( CacheData<MetaData>.UsableCachedDataExists );
	}

	public override void ServerResponded( RequestResponse response )
	{
		if ( response.success )
		{
			RequestDataResponse requestDataResponse = response as RequestDataResponse;

			Session.systemConstants = requestDataResponse.systemConstants;
			Session.systemConstants.Save();
			ClientConstants.Instance.Save();

            // An empty metadata string means the cached copy is loaded, without calling
            // DeriveData. A non-empty string is parsed, derived, and stored as the new cached
            // copy.
            if ( String.IsNullOrEmpty( requestDataResponse.metaDataString ) )
            {
                Session.metaData = CacheData<MetaData>.Load();
            }
            else
            {
                Session.metaData = CacheData<MetaData>.Load( requestDataResponse.metaDataString );
                Session.metaData.DeriveData();
                CacheData<MetaData>.Save( requestDataResponse.metaDataString );
            }

            // Setting the user raises UserSet; this happens after metaData is assigned, so UserSet
            // handlers can read the new metadata.
            Session.User = requestDataResponse.user;
            Session.credentials = requestDataResponse.credentials;
            Session.credentials.Save();
		}
		
		base.ServerResponded( response );
	}
}

public class RequestDataResponse : RequestResponse
{
	public User				user;
    public string           metaDataString;
	public SystemConstants	systemConstants;
	public Credentials		credentials;
}

public class SyncCurrentHeroCommand : RequestCommand
{
	public string		hero;
}

public class SyncCurrentHeroResponse : RequestResponse
{
}

public class SyncDistressSettingsCommand : RequestCommand
{
	public SyncDistressSettingsCommand()
	{
	}

	/// <summary>
	/// Read from the current user when the command is constructed, not when it is sent.
	/// </summary>
	public DistressSettings distressSettings = User.Instance.DistressSettings;
}

public class SyncDistressSettingsResponse : RequestResponse
{
}
			
public class SyncEquippedItemsCommand : RequestCommand
{
	public string		hero;
	public string		module;
	public string		armor;
}

public class SyncEquippedItemsResponse : RequestResponse
{
}
	
public class SyncUserSettingsCommand : RequestCommand
{
	public SyncUserSettingsCommand()
	{
	}

	/// <summary>
	/// Read from the current user when the command is constructed.
	/// </summary>
	public Settings		settings = User.Instance.settings;
}

public class SyncUserSettingsResponse : RequestResponse
{
}

public class TutorialTrackCommand : RequestCommand
{
    public string tutorialName;
    public bool started;

    /// <summary>
    /// Sets both fields from its arguments; there is no parameterless constructor.
    /// </summary>
    public TutorialTrackCommand( string tutorialName, bool started ) : base()
    {
        this.tutorialName = tutorialName;
        this.started = started;
    }
}

public class TutorialTrackResponse : RequestResponse
{
}

public class UngateLevelCommand : RequestCommand
{
	public string		levelName;
}

public class UngateLevelResponse : RequestResponse
{		
}

public class UpgradeArmorCommand : RequestCommand
{
	public string		heroName;
}

public class UpgradeArmorResponse : RequestResponse
{
}

public class UpgradeHeroCommand : RequestCommand
{
	public string		heroName;
}

public class UpgradeHeroResponse : RequestResponse
{
}

public class UpgradeModuleCommand : RequestCommand
{
	public string		heroName;
}

public class UpgradeModuleResponse : RequestResponse
{
}

public class UseTransferTokenCommand : RequestCommand
{
	public string		transferToken;

	public override void ServerResponded( RequestResponse response )
	{
		UseTransferTokenResponse useTransferTokenResponse = response as UseTransferTokenResponse;
		if ( response.success )
		{
			// Keys are deleted before the new credentials are saved, so the wipe cannot remove
			// what Save writes afterwards.
			SecurePlayerPrefs.DeleteAllKeys();
			
			Session.credentials = useTransferTokenResponse.credentials;
			Session.credentials.Save();

			// The Title scene loads only after the credentials are saved.
			SceneController.Instance.LoadLevel( "Title" );
		}

		base.ServerResponded( response );
	}
}

public class UseTransferTokenResponse : RequestResponse
{
	public Credentials credentials;
}
	
public class VerifyProductCommand : RequestCommand
{
	public VerifyProductCommand()
	{
	}
	
	public string		productId;
	public string		billerCode;
	public string		transactionId;
	public decimal		localPrice;
	public string		localCurrency;
	public string		receipt;
}
	
public class VerifyProductResponse : RequestResponse
{
	/// <summary>
	/// Set by the server to report whether the verified product was granted.
	/// </summary>
	public bool provisioned;
}
