/*
 * Tests three farm behaviours on the stepped test engine: a tutorial handing over to the next one,
 * the purchase flow's RPC traffic, and particle-pool reuse. FarmUI builds the message and tutorial
 * popups, a UI stack, an audio listener and the started application, which the first two tests
 * share. The purchase test runs a real PNetS server on a local port, with a PNetU client connected
 * to it, and records every RPC that server receives. The pool test needs no UI and resets the
 * engine itself.
 */
using System.Collections.Generic;
using System.Reflection;
using Lidgren.Network;
using MelroLor;
using MelroLor.PoolImplementations;
using MelroLor.Rpc;
using PNetC;
using PNetS;
using UnityEngine;
using Xunit;
using static Scene;

public class FxTests
{
	// The farm's UI with the message and tutorial popups, a sound listener and the application's root (whose Start
	// loads the strings).
	static UIStackManager FarmUI()
	{
		Engine.Reset();
		GameObject message = Prefab("MessagePopup", go =>
		{
			Label(go, "InfoLabel");
			GameObject ok = Child(go, "OkButton");
			ok.AddComponent<UIButton>();
			Label(ok, "Label");
			go.AddComponent<MessagePopup>();
		});
		GameObject tutorial = Prefab("TutorialMessagePopup", go =>
		{
			// the references the editor serializes: a part per field, each with a Label
			TutorialMessagePopup popup = go.AddComponent<TutorialMessagePopup>();
			// For each SerializeField instance field, a child named after the field gets a Label
			// child and a component of the field's type, which is set into the field by
			// reflection, so the popup finds its parts.
			foreach (FieldInfo field in typeof(TutorialMessagePopup).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
				if (field.IsDefined(typeof(SerializeField), false))
				{
					GameObject part = Child(go, field.Name);
					Label(part, "Label");
					field.SetValue(popup, part.AddComponent(field.FieldType));
				}
		});
		GameObject blocker;
		UIStackManager ui = MakeUI(out blocker, m => { m.MessagePopup = message; m.TutorialMessagePopup = tutorial; });
		new GameObject("AudioListener", typeof(AudioListener));
		StartApplication(EGameState.Farm);
		return ui;
	}

	[Fact]
	public void DefenceTutorialContinuedAfterTheDefenceRaidHandsOverToTheRaidTutorialOnceItsPopupIsTapped()
	{
		UIStackManager ui = FarmUI();
		GameObject touchObject = new GameObject("FarmTouchController");
		touchObject.SetActive(false);
		TutorialController.Init();
		TutorialController tutorial = TutorialController.Instance;
		tutorial.UIManager = ui;
		tutorial.SceneTouchController = touchObject.AddComponent<FarmTouchController>();
		tutorial.CurrentTutorial = tutorial.gameObject.AddComponent<DefenceTutorial>();
		// One frame runs the new components' start-up before the touch controller's input state is
		// read.
		Engine.Step();
		Assert.Equal(TouchController.EInputState.Disabled, tutorial.SceneTouchController.InputState);

		// the farm's StartTutorial, back from the defence raid, continues the current tutorial
		tutorial.StartTutorial(false);
		TutorialMessagePopup won = ui.GetCurrentWindow().GetComponent<TutorialMessagePopup>();
		Assert.Equal("Your defence won!", won.MessageText);
		Engine.Step();
		UICamera.Click(won.gameObject);
		Assert.IsType<DefenceTutorial>(tutorial.CurrentTutorial);

		// The tap just after the popup shows leaves DefenceTutorial current; after 1.1 s of
		// stepped time the same tap swaps in RaidTutorial and removes the DefenceTutorial
		// component.
		Engine.Step(1.1f);
		UICamera.Click(won.gameObject);
		Assert.IsType<RaidTutorial>(tutorial.CurrentTutorial);
		Assert.Null(tutorial.GetComponent<DefenceTutorial>());
		Engine.Step();
		Assert.Equal("Someone raided your dungeon!", ui.GetCurrentWindow().GetComponent<TutorialMessagePopup>().MessageText);
	}

	[Fact]
	public void UnpaidPurchaseShowsFailureAndSendsNothingPaidOneSendsAddPremiumCurrency()
	{
		UIStackManager ui = FarmUI();
		new GameObject("IAPController").AddComponent<IAPController>();
		Server server = new Server();
		List<string> received = new List<string>();
		// Every connecting player is approved; each RPC is logged as its GlobalRpc name followed
		// by two strings read from the message.
		server.PlayerConnecting += delegate(Player player, NetIncomingMessage hail) { server.Approve(player); };
		server.RpcReceived += delegate(Player player, byte rpc, NetIncomingMessage message)
		{
			// The same lock guards the read in the wait below, so the list is never read while it
			// is being added to.
			lock (received)
				received.Add((GlobalRpc)rpc + " " + message.ReadString() + " " + message.ReadString());
		};
		// The client connects to the port that the server's Start returns.
		PNetU.Net.Connect(new ClientConfiguration("127.0.0.1", server.Start(0), 0, "PNet"));
		try
		{
			Assert.True(StepUntil(() => PNetU.Net.Peer.Status == NetConnectionStatus.Connected));
			PurchasableItem gems = new PurchasableItem("gems_pack_1", "gems_pack_1", "Handful of gems", "$0.99");

			// Starting a purchase with no simulated payment ends in the failure popup.
			Unibiller.initiatePurchase(gems, string.Empty);
			Assert.Equal("The purchase failed.", ui.GetCurrentWindow().GetComponent<MessagePopup>().InfoText);

			Unibiller.SimulatePurchaseForTest(gems, "receipt-1");
			Assert.True(StepUntil(() => { lock (received) return received.Count > 0; }));
			// A single entry also shows that the failed attempt sent nothing.
			Assert.Equal(new List<string> { "AddPremiumCurrency gems_pack_1 receipt-1" }, received);
		}
		finally
		{
			PNetU.Net.Disconnect();
			server.Stop();
		}
	}

	[Fact]
	public void ParticleSystemTakenFromItsPoolReturnsOnceFinishedAndIsReused()
	{
		Engine.Reset();
		ParticleSystemPool pool = new ParticleSystemPool();
		// A non-looping 0.5 s system, so it finishes on its own.
		pool.Prefab = new GameObject("BloodRain", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		pool.Prefab.loop = false;
		pool.Prefab.duration = 0.5f;
		FXUtils room = new GameObject("Room").AddComponent<FXUtils>();

		ParticleSystem blood = pool.Instantiate();
		blood.Play();
		// The Room's FXUtils hosts the coroutine that watches blood and hands it back to the pool.
		room.StartCoroutine(FXUtils.CollectParticlesCoroutine(pool, blood));
		ParticleSystem other = pool.Instantiate();
		// While blood is out, the pool makes a new instance rather than handing out blood or the
		// prefab.
		Assert.NotSame(blood, other);
		Assert.NotSame(pool.Prefab, other);

		// 0.6 s passes the 0.5 s duration, and the extra frame lets the coroutine deactivate
		// blood; Instantiate then hands back that same object, active again.
		Engine.Step(0.6f);
		Engine.Step();
		Assert.False(blood.gameObject.activeSelf);
		Assert.Same(blood, pool.Instantiate());
		Assert.True(blood.gameObject.activeSelf);
	}
}
