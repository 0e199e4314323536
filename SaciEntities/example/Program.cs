/*
 * Shows Session at work. It builds a session with a user and an application, stores a value and
 * appends to it, then stores a text longer than CHUNK_SIZE and reads it in numbered parts. It then
 * removes that text and lists what is left. Next it writes the session with DataContractSerializer
 * and reads it back, showing that the user, the application and the values survive. Last, it
 * prints the feature GUID of a marked class.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using SaciEntities.Security;
using SaciEntities.Sessions;

namespace SaciEntities.Example
{
    /// <summary>
    /// An empty class whose only job is to carry a Feature attribute for the lookup at the end.
    /// </summary>
    [Feature("7d3c2a9e-5b1f-4c8d-9e2a-6f4b3c1d0e8a")]
    public class Classifier
    {
    }

    public class Program
    {
        public static void Main()
        {
            //*******************************************************************************************************
            //  Sesión con usuario y aplicación
            //*******************************************************************************************************
            Session session = new Session
            {
                guid = Guid.NewGuid().ToString(),
                timeStamp = DateTime.Now,
                user = new User { name = "ana" },
                aplication = new Aplication { name = "ADD", version = "1.0", type = SaciEntities.Sessions.Type.DIGITALSTORAGE }
            };

            //*******************************************************************************************************
            //  Valores: simple, agregado y uno más largo que CHUNK_SIZE, leído por partes
            //*******************************************************************************************************
            session.SetValue("company", "Ferretería");
            // With true the text is appended to the stored value, so company becomes Ferretería &
            // Hijos.
            session.SetValue("company", " & Hijos", true);
            // With CHUNK_SIZE + 100 characters, part 1 holds CHUNK_SIZE characters and part 2
            // holds the remaining 100.
            session.SetValueString("xml", new string('x', Session.CHUNK_SIZE + 100));
            Console.WriteLine("company = " + session.GetValue("company"));
            Console.WriteLine("xml: " + session.GetValueLength("xml") + " caracteres; parte 1: " + ((string)session.GetValue("xml", 1)).Length
                + ", parte 2: " + ((string)session.GetValue("xml", 2)).Length);
            session.RemoveValue("xml");
            Console.WriteLine("valores: " + String.Join(", ", session.GetValues()));
            // After RemoveValue, GetValue answers the session's default text instead of throwing.
            Console.WriteLine("xml = " + session.GetValue("xml"));

            //*******************************************************************************************************
            //  Escribe la sesión y la lee de nuevo
            //*******************************************************************************************************
            DataContractSerializer serializer = new DataContractSerializer(typeof(Session));
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.WriteObject(stream, session);
                // Rewinds the stream so that ReadObject starts at the data just written.
                stream.Position = 0;
                Session copy = (Session)serializer.ReadObject(stream);
                Console.WriteLine("copia: " + copy.user.name + ", " + copy.aplication.type + ", company = " + copy.GetValue("company"));
            }

            //*******************************************************************************************************
            //  GUID de la característica de una clase
            //*******************************************************************************************************
            Console.WriteLine("feature: " + GuidFeatureAttribute.Get(typeof(Classifier).GetCustomAttributes(false)));
        }
    }
}
