/*
 * Declares the managed view of a Java cluster renderer: notices when it is added or removed, a
 * push of the changed cluster set, an animation switch, and four listener setters for clicks on
 * clusters, items and their info windows.
 */
using System;
using System.Collections;
using Android.Gms.Maps.Model;
using Android.Runtime;
using Java.Lang;

namespace Android.Gms.Maps.Utils.Clustering.View {
    public interface IClusterRenderer: IJavaObject, IDisposable
    {
	    void OnAdd ();

	    void OnClustersChanged (ICollection p0);

	    void OnRemove ();

	    void SetAnimation (bool p0);

	    void SetOnClusterClickListener (ClusterManager.IOnClusterClickListener p0);

	    void SetOnClusterInfoWindowClickListener (ClusterManager.IOnClusterInfoWindowClickListener p0);

	    void SetOnClusterItemClickListener (ClusterManager.IOnClusterItemClickListener p0);

	    void SetOnClusterItemInfoWindowClickListener (ClusterManager.IOnClusterItemInfoWindowClickListener p0);
    }
}
