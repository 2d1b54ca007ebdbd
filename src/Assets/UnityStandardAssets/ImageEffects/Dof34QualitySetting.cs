/*
 * Serializable depth-of-field quality; BackgroundAndForeground implicitly takes value 2.
 */
using System;

[Serializable]
public enum Dof34QualitySetting
{
	OnlyBackground = 1,
	BackgroundAndForeground
}
