/*
 * PhotonView enums: the sync mode, which transform and rigidbody parts to serialize, and the
 * ownership transfer options.
 */
using UnityEngine;


public enum ViewSynchronization { Off, ReliableDeltaCompressed, Unreliable, UnreliableOnChange }

public enum OnSerializeTransform { OnlyPosition, OnlyRotation, OnlyScale, PositionAndRotation, All }

public enum OnSerializeRigidBody { OnlyVelocity, OnlyAngularVelocity, All }

public enum OwnershipOption { Fixed, Takeover, Request }
