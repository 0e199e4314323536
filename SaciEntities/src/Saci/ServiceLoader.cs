/*
 * Holds a serializable list of Service entries, which stays null until assigned.
 */
using System;
using System.Collections.Generic;


namespace SaciEntities.Saci
{
    [Serializable]
    public class ServiceLoader
    {
        public List<Service> Services { get => services; set => services = value; }
        private System.Collections.Generic.List<Service> services;

    }
}
