/*
 * Lazily loads one shared asset per table type. On first access it reads the fileName from T's
 * CreateAssetMenu attribute, loads Resources "Master/" plus that name, and caches the result in a
 * static field, which is separate for each closed generic type.
 */
using UnityEngine;

public class MasterTable< T> : ScriptableObject where T : ScriptableObject
{
    private static T        instance_;
    private static readonly string RESOURCE_DIR = "Master/";
    
    public static T instance
    {
        get
        {
            if( instance_ != null )    return instance_;

            var attr = System.Attribute.GetCustomAttribute( typeof( T ), typeof(CreateAssetMenuAttribute) ) as CreateAssetMenuAttribute;
            // A missing attribute or an empty fileName logs an error and caches an empty instance,
            // so later calls return that instance without trying again.
            if( attr == null || string.IsNullOrEmpty( attr.fileName ) ) {
                Debug.LogError( "CreateAssetMenuのfileNameが空か、設定されていない \"" + typeof( T ) + "\"" );
                var tmp = CreateInstance<T>();
                instance_ = tmp;
                return tmp;
            }
            
            instance_ = Resources.Load<T>( RESOURCE_DIR + attr.fileName );
            // Unity's bool conversion treats a failed load as false, which leads to the same
            // empty-instance fallback.
            if( !instance_ ) {
                Debug.LogError( "ScriptableObjectが存在しない \"" + typeof( T ) + "\"" );
                var tmp = CreateInstance<T>();
                instance_ = tmp;
                return tmp;
            }

            return instance_;
        }
    }
}
