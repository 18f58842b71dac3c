/*
 * Base for networked grid objects. It creates its state when the network view finishes creating,
 * then applies each incoming state message to that state. Subclasses choose the state type through
 * CreateStateOfObject and override the lifecycle methods, which are empty here.
 */
using Lidgren.Network;
using UnityEngine;

using PNet;
using MelroLor;
using MelroLor.Rpc;

public class BaseGridObject : NetBehaviour {	

    // model for object
	[SerializeField]
	protected GameObject model;
    public GameObject Model {
        get { return this.model; }
    }

    [SerializeField]
    protected GridObjectState stateOfObject;
    public GridObjectState StateOfObject { 
        get { return this.stateOfObject; }
        set { this.stateOfObject = value; } 
    }

    protected virtual GridObjectState CreateStateOfObject(int id) {
        return new GridObjectState(id, FarmClient.Instance.Context);
    }

    public virtual void Update() {
    }

	public virtual void Awake () {
	}

	public virtual void Start () {
	}

    protected override void OnFinishedCreating() {
        // The state must exist before the handler is attached, since each message is written into
        // it.
        this.CreateDefaultObjectState();
        this.netView.OnDeserializeStream += OnDeserializeStream;
    }    

    /// <summary>
    /// The id defaults to -1; the new state's shape is bound to this transform and positioned at
    /// once.
    /// </summary>
    public void CreateDefaultObjectState(int id = -1) {
        this.stateOfObject = this.CreateStateOfObject(id);
        this.stateOfObject.ShapeOfObject.ParentTransform = this.transform;
        this.stateOfObject.ShapeOfObject.UpdateTransformPosition();
    }

    [Rpc(0)]
    protected virtual void OnDeserializeStream(NetIncomingMessage netIncomingMessage) {
        // The model is shown once state arrives.
        if (null != this.model && !this.model.activeSelf) {
            this.model.SetActive(true);
        }
        this.StateOfObject.OnDeserialize(netIncomingMessage);
    }

}
