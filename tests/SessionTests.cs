/*
 * Unit tests of Session values and of the feature GUID lookup. They need neither the site nor the
 * database.
 */
using System;
using SaciEntities.Security;
using SaciEntities.Sessions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The last test reads back this Feature GUID; Serializable is a second attribute for the
    /// lookup to pass over.
    /// </summary>
    [Feature("5a0e7c4b-2d1f-4e9a-8b3c-1f2e3d4c5b6a")]
    [Serializable]
    public class SessionTests
    {
        [Fact]
        public void AppendedValueJoinsTheOldOne()
        {
            Session session = new Session();
            session.SetValue("name", "Ferretería");
            session.SetValue("name", " & Hijos", true);
            Assert.Equal("Ferretería & Hijos", session.GetValue("name"));
        }

        [Fact]
        public void MissingNameAnswersDefaultsAndRemovesNothing()
        {
            Session session = new Session();
            session.SetValue("kept", 7);
            session.RemoveValue("missing");
            // A missing name answers a fixed default text, and removing a missing name leaves the
            // other values intact.
            Assert.Equal("0  Sin Información", session.GetValue("missing"));
            Assert.Equal(-1, session.GetValueLength("missing"));
            // GetValues lists each entry as name=value.
            Assert.Equal(new[] { "kept=7" }, session.GetValues());
        }

        [Fact]
        public void LongValueIsReadChunkByChunk()
        {
            Session session = new Session();
            // 2 × CHUNK_SIZE + 1 characters give two full parts and a third part of one character.
            string value = new string('a', Session.CHUNK_SIZE) + new string('b', Session.CHUNK_SIZE) + "c";
            session.SetValueString("xml", value);
            Assert.Equal(value.Length, session.GetValueLength("xml"));
            Assert.Equal(new string('a', Session.CHUNK_SIZE), session.GetValue("xml", 1));
            Assert.Equal(new string('b', Session.CHUNK_SIZE), session.GetValue("xml", 2));
            Assert.Equal("c", session.GetValue("xml", 3));
            // Asking for a part past the last one returns an empty string rather than throwing.
            Assert.Equal(string.Empty, session.GetValue("xml", 4));
        }

        [Fact]
        public void FeatureGuidIsFoundAmongOtherAttributes()
        {
            Assert.Equal("5a0e7c4b-2d1f-4e9a-8b3c-1f2e3d4c5b6a", GuidFeatureAttribute.Get(typeof(SessionTests).GetCustomAttributes(false)));
            // Session has no Feature attribute, so the lookup answers an empty string.
            Assert.Equal(string.Empty, GuidFeatureAttribute.Get(typeof(Session).GetCustomAttributes(false)));
        }
    }
}
