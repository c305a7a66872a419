/*
 * Builds a server request that asks the character service to evolve a character. Zenject supplies
 * the session, and callers add the time and id as request parameters before the call is sent.
 */
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Zenject;
using zaltanix.corebase;
using Newtonsoft.Json;

public class CallCharacterEvolve:CallBase
{
	[Inject(Id = "localplayer")]
	public IGameDynamicModel dynamicData;
	[Inject]
	public CoreServerSettings serverSettings;
	public string message = string.Empty;

	public CallCharacterEvolve () {
		
	}

	/// <summary>
	/// Write-only: setting it adds a "time" parameter holding the integer's decimal text, such as
	/// 30 becoming "30".
	/// </summary>
	[JsonIgnore]
	public int Time
	{
		set{ 
			AddParameter("time",value.ToString());
		}
	}

	public string Id
	{
		set{ 
			AddParameter("id",value);
		}
	}

	[Inject]
	public void OnInject()
	{
		AddParameter("session", serverSettings.session);
		command = "/CharacterService/EvolveCharacter";
	}

	protected override void OnTerminatedOk () {
		base.OnTerminatedOk();
	}

	protected override void OnTerminatedFail () {
		base.OnTerminatedFail();
	}

	public  class Factory : CallCreator<CallCharacterEvolve> { }
} 
