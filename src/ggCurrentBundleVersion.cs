/*
 * Holds the build version string that the version display component prints.
 */
using System;

public static class ggCurrentBundleVersion
{
	public static readonly String version = "1.40";
};
