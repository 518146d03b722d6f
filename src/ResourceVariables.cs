/*
 * Folder path prefix for atlas textures; the trailing slash allows appending names.
 */
using UnityEngine;

public static class ResourceVariables {

    public static string AtlasResourceFolder      = "AtlasTextures/";
}
