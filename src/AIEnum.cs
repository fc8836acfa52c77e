/*
 * Declares enumerations only, with no logic. Each member gets an implicit value counting from 0 in
 * declaration order, so inserting or reordering members changes the numbers any stored value
 * refers to.
 */
using UnityEngine;
using System;


public enum AIEDITOR_SETTING_MY_ABILITY {
 ResistancePushed,
 ResistancePulled,
 ResistanceAirborne,
 ResistanceDown,
 ResistanceFalled,
 ResistanceRolled,
 ResistanceThrown,
 ResistanceDamaged,
 ResistanceStunPhysical,
 ResistanceStunFrozen,
}
/// <summary>
/// Values run from Stupid = 0 to Elite = 3.
/// </summary>
public enum AI_GRADE {
 Stupid,
 Normal,
 Smart,
 Elite,
}
public enum AI_MOVETYPE {
 RealTime,
 TargetPos,
 Random,
}
public enum AI_MY_ACTION_STATUS {
 None,
 Fury,
}
public enum AI_MY_POS_STATUS {
 Ground,
 Air,
}
public enum AI_PHASE_OPTION {
 AngryMode,
}
public enum AI_SETTING_MY_STATUS {
 SUPERARMOR,
 INVINCIBLE,
 RESTRICTION,
}
public enum AI_TARGET_STATUS {
 Airborne,
 Downed,
}
