/*
 * Makes a 2D camera follow a target and layers random shake on top. Each frame Update moves the
 * camera toward the target, clamps its height, and eases the rotation and orthographic size before
 * applying the rumbles. Each rumble is a RumbleData record. There is one main positional slot and
 * one main rotational slot, which new calls overwrite, plus lists of additive rumbles that all run
 * together and are dropped once they expire. Each rumble shoves the camera by a random amount at
 * fixed push intervals until its time runs out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CameraControl : JamBehaviour
{


    /// <summary>
    /// _rumbleAmount is the size of the next push and is stepped by _rumbleAmountStep before each
    /// push, while _timeSincePush collects frame time between pushes.
    /// </summary>
    private class RumbleData
    {
        public bool _rumble;
        public double _rumbleTime;
        public float _rumbleAmount;
        public float _rumbleAmountStep;
        public double _onePushTime;
        public double _timeSincePush;
    }

    /// <summary>
    /// Set in Start, so the last camera to start is the one returned.
    /// </summary>
    public static CameraControl I { get; private set; }

    public float TargetRotation;
    public Transform Target;
    public float MinY;
    public float MaxY;
    public Camera _camera;

    public float Speed = 5f;
    public float RotationSpeed = 5f;
    public Vector3 Offset = new Vector3(0f, 0f, 0f);
    public float TargetSize = 2.34f;
    public float TargetSizeSpeed = 10f;

    private readonly List<RumbleData> _rumbles = new List<RumbleData>(16);
    private readonly List<RumbleData> _rumblesRotation = new List<RumbleData>(16);
    private readonly RumbleData _rumbleMain = new RumbleData();
    private readonly RumbleData _rumbleMainRotation = new RumbleData();

    void Start ()
	{
		I = this;
	    _camera = GetComponent<Camera>();

    }
	
	// Update is called once per frame
	void Update ()
	{
        

        if (Target == null)
        {
            return;
        }
	    var pos = position;
        // Vector3.Lerp clamps its factor to 1. At Speed 5 and 60 fps, each frame closes about 8%
        // of the gap, and a long frame simply snaps the camera onto the target.
        pos = Vector3.Lerp(pos, Target.position + new Vector3(0f, 0, -10) + Offset, Speed*Time.deltaTime);
        // Rumble offsets are added after this clamp, so they can push y outside MinY and MaxY
        // until the next frame's clamp.
        pos.y = Mathf.Clamp(pos.y, MinY, MaxY);
        position = pos;

        LocalRotation2d = Mathf.LerpAngle(LocalRotation2d, TargetRotation, Time.deltaTime * RotationSpeed);
        
        _camera.orthographicSize = Mathf.Lerp(_camera.orthographicSize, TargetSize, Time.deltaTime * TargetSizeSpeed);
        // Shake runs after the follow step, so the next frame's lerp starts from the shaken
        // position and pulls the camera back.
        UpdateRumbles();
    }

    public void Rumble(float seconds, float amount, int pushesCount)
    {
        _rumbleMain._rumble = true;
        _rumbleMain._rumbleTime = seconds;
        _rumbleMain._rumbleAmount = amount;

        // With seconds 0.5 and pushesCount 10 there is a push every 0.05 s. With pushesCount 0 the
        // float division gives infinity, so no push fires.
        _rumbleMain._onePushTime = seconds/pushesCount;
        _rumbleMain._rumbleAmountStep = 0f;
        


    }

    public void Rumble(float seconds, float startAmount, float endAmount, int pushesCount)
    {

        _rumbleMain._rumble = true;
        _rumbleMain._rumbleTime = seconds;
        _rumbleMain._rumbleAmount = startAmount;

        _rumbleMain._onePushTime = seconds / pushesCount;
        // The amount is stepped before each push. For example, start 0.2, end 0 and 4 pushes give
        // a step of -0.05 and pushes of 0.15, 0.1, 0.05 and 0, so the start amount itself is never
        // applied.
        _rumbleMain._rumbleAmountStep = (endAmount - startAmount)/pushesCount;



    }

    public void RumbleAdditive(float seconds, float amount, int pushesCount)
    {
         // Additive rumbles sit beside the main slot and any earlier ones, and their pushes add
         // together.
         _rumbles.Add(new RumbleData()
        {
            _rumble = true,
            _rumbleTime = seconds,
            _rumbleAmount = amount,

            _onePushTime = seconds / pushesCount,
            _rumbleAmountStep = 0f,
            _timeSincePush = 0f
        });
    }

    public void RumbleAdditive(float seconds, float startAmount, float endAmount, int pushesCount)
    {
        _rumbles.Add(new RumbleData()
        {
            _rumble = true,
            _rumbleTime = seconds,
            _rumbleAmount = startAmount,

            _onePushTime = seconds / pushesCount,
            _rumbleAmountStep = (endAmount - startAmount) / pushesCount,
            _timeSincePush = 0f

        });
     

    }

    public void RumbleRotation(float seconds, float startAmount, float endAmount, int pushesCount)
    {
        _rumbleMainRotation._rumble = true;
        _rumbleMainRotation._rumbleTime = seconds;
        _rumbleMainRotation._rumbleAmount = startAmount;

        _rumbleMainRotation._onePushTime = seconds / pushesCount;
        _rumbleMainRotation._rumbleAmountStep = (endAmount - startAmount) / pushesCount;



    }

    public void RumbleRotationAdditive(float seconds, float startAmount, float endAmount, int pushesCount)
    {
        _rumblesRotation.Add(new RumbleData()
        {
            _rumble = true,
            _rumbleTime = seconds,
            _rumbleAmount = startAmount,

            _onePushTime = seconds / pushesCount,
            _rumbleAmountStep = (endAmount - startAmount) / pushesCount,
            _timeSincePush = 0f

        });
       


    }

    private void UpdateRumbles()
    {
        // Each loop walks a copy of its list, and expired records are removed only after every
        // rumble has been updated.
        foreach (var rumble in _rumbles.ToList())
        {
            UpdateRumble(rumble);
        }
        foreach (var rumble in _rumblesRotation.ToList())
        {
            UpdateRotationRumble(rumble);
        }
         // The main slots are updated every frame even when idle. They stay in place with _rumble
         // false, and a new Rumble call revives them.
         UpdateRumble(_rumbleMain);
        UpdateRotationRumble(_rumbleMainRotation);
        _rumbles.RemoveAll(p => !p._rumble);
        _rumblesRotation.RemoveAll(p => !p._rumble);
    }

    private void UpdateRumble(RumbleData rumble)
    {
            // Time is reduced before the check, so a push can still fire in the frame that brings
            // the time to exactly zero.
            rumble._rumbleTime -= Time.deltaTime;
            if (rumble._rumbleTime >= 0)
            {
                rumble._timeSincePush += Time.deltaTime;
                // At most one push happens per frame. Subtracting _onePushTime keeps the leftover
                // time, so when frames are longer than the interval the pushes fall behind rather
                // than bunching up.
                if (rumble._timeSincePush >= rumble._onePushTime)
                {
                    int sign;
                    if (RandomTool.NextInt(0, 2) == 1)
                    {
                        sign = -1;
                    }
                    else
                    {
                        sign = 1;
                    }

                    // One sign multiplies both axes.
                    var move = new Vector2((float) RandomTool.NextDouble()*sign, (float) RandomTool.NextDouble()*sign);
                    // After normalising, the push length equals _rumbleAmount.
                    move.Normalize();


                    rumble._rumbleAmount += rumble._rumbleAmountStep;

                    move = move * rumble._rumbleAmount;
                    // The offset is never undone here; the follow lerp in Update pulls the camera
                    // back.
                    this.position += (Vector3)move;
                    rumble._timeSincePush -= rumble._onePushTime;

                }
            }
            else
            {
                rumble._rumble = false;
            }
    }

    private void UpdateRotationRumble(RumbleData rumble)
    {
        rumble._rumbleTime -= Time.deltaTime;
        if (rumble._rumbleTime >= 0)
        {
            rumble._timeSincePush += Time.deltaTime;
            if (rumble._timeSincePush >= rumble._onePushTime)
            {
                
               float move = RandomTool.NextSign();
                
               
                rumble._rumbleAmount += rumble._rumbleAmountStep;

                move = move*rumble._rumbleAmount;
                // The follow step eases this offset back toward TargetRotation through LerpAngle.
                this.LocalRotation2d += move;
                rumble._timeSincePush -= rumble._onePushTime;

            }
        }
        else
        {
            rumble._rumble = false;
        }
    }

	

}
