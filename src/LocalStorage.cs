/*
 * Stores the local user profile and tutorial progress as BinaryFormatter files under
 * Application.persistentDataPath. Save overwrites the whole file. Load returns null when the file
 * is absent and deserializes through LocalTypesBinder, which rejects any type outside the game's
 * own assembly and a few core-library namespaces. The getters turn any exception into null, or
 * into a new TutorialModel.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public static class LocalStorage
{
    /// <summary>
    /// File names start with "/" because they are appended directly to the data path.
    /// </summary>
    const string MY_INFO_USER = "/my_info_user.dat";
    const string TUTORIAL = "/tutorial.dat";
    
    static void Save(object obj, string fileName)
    {
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create replaces any existing file, so each save writes the whole object graph
        // again.
        FileStream file = File.Create(UnityEngine.Application.persistentDataPath + fileName);
        bf.Serialize(file, obj);
        file.Close();
    }

    static object Load(string fileName)
    {
        if (!File.Exists(UnityEngine.Application.persistentDataPath + fileName))
            return null;
        BinaryFormatter bf = new BinaryFormatter();
        bf.Binder = new LocalTypesBinder();
        using (FileStream file = File.Open(UnityEngine.Application.persistentDataPath + fileName, FileMode.Open))
        {
            return bf.Deserialize(file);
        }
    }

    public static UserModel GetMyInfoUser()
    {
        UserModel result;
        try
        {
            // A missing file, a rejected type or a wrong cast all end as null, the same as having
            // no profile.
            result = (UserModel)Load(MY_INFO_USER);
        }
        catch (Exception)
        {
            result = null;
        }
        return result;
    }

    public static void SetMyInfoUser(UserModel userInfo)
    {
        Save(userInfo, MY_INFO_USER);
    }

    /// <summary>
    /// A missing or unreadable file gives a new model, as a missing profile does.
    /// </summary>
    public static TutorialModel GetTutorial()
    {
        TutorialModel result;
        try
        {
            result = (TutorialModel)Load(TUTORIAL);
        }
        catch (Exception)
        {
            result = null;
        }
        return result ?? new TutorialModel();
    }

    public static void SetTutorial(TutorialModel tutorialModel)
    {
        Save(tutorialModel, TUTORIAL);
    }

    /// <summary>
    /// Called for each type named in the stream; throwing here aborts Deserialize, and the getters
    /// catch that.
    /// </summary>
    sealed class LocalTypesBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
                throw new SerializationException("Type is not allowed: " + typeName);
            return type;
        }

        /// <summary>
        /// Arrays are checked by their element type, and generic types by every type argument. For
        /// example, List&lt;UserModel&gt; passes: List comes from the core library's
        /// System.Collections.Generic, and UserModel from the game's assembly. Delegate types
        /// always fail.
        /// </summary>
        static bool IsAllowed(Type type)
        {
            if (type.IsArray)
                return IsAllowed(type.GetElementType());
            if (typeof(Delegate).IsAssignableFrom(type))
                return false;
            if (type.IsGenericType)
            {
                foreach (Type argument in type.GetGenericArguments())
                    if (!IsAllowed(argument))
                        return false;
            }
            // Types from the game's own assembly are accepted before any namespace check.
            if (type.Assembly == typeof(UserModel).Assembly)
                return true;
            if (type.Assembly != typeof(object).Assembly)
                return false;
            // From the core library, only the System, System.Collections and
            // System.Collections.Generic namespaces pass, and DelegateSerializationHolder is
            // excluded by name.
            return (type.Namespace == "System" && type.FullName != "System.DelegateSerializationHolder")
                || type.Namespace == "System.Collections"
                || type.Namespace == "System.Collections.Generic";
        }
    }

}
