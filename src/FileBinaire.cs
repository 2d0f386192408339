/*
 * Reads two strings from the binary file interne_ch.cfg in the working directory into msg1 and
 * msg2, in the order they were written. readFile can be run from the component's context menu, and
 * a nested binder limits type resolution to string. genererFile writes a matching two-string file.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;


public class FileBinaire : MonoBehaviour
{
    
    public string msg1 = string.Empty;
    public string msg2 = string.Empty;

    // Use this for initialization
    void Start()
    {
       
    }

    void genererFile()
    {
        FileStream fp2 = new FileStream("interne_ch.cfg", FileMode.Create);
        BinaryFormatter bfp2 = new BinaryFormatter();
        bfp2.Serialize(fp2, "modefullinterne");
        bfp2.Serialize(fp2, "3D mirofen");
        fp2.Close();
    }

    [ContextMenu("lire")]
    public void readFile()
    {
        if (File.Exists(@"interne_ch.cfg"))
        {
            FileStream fp = new FileStream("interne_ch.cfg", FileMode.Open);

            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                // When asked to resolve any type other than string, this binder throws a
                // SerializationException, which readFile passes on.
                bf.Binder = new StringOnlyBinder();

                msg1 =(string) bf.Deserialize(fp);
                // The second Deserialize reads the object that follows the first in the stream,
                // matching the order of the two Serialize calls in genererFile.
                msg2 = (string)bf.Deserialize(fp);

            }
            catch (SerializationException)
            {
                throw;
            }
            finally
            {
                // The stream is closed whether reading succeeds or throws.
                fp.Close();
            }

        }
        else
        {
            Debug.Log(" le fichier n'existe pas");
        }
       
    }

    // only plain strings are expected in the file
    private sealed class StringOnlyBinder : SerializationBinder
    {
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(string).FullName)
            {
                return typeof(string);
            }
            throw new SerializationException("Type non autorise : " + typeName);
        }
    }
}
