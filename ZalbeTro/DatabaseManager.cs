/*
 * Builds an NHibernate session factory for a MySQL database, mapping only usersMap and turning on
 * the query cache with minimal puts. Errors during construction are logged, not thrown.
 */
using Zaltatro;
using FluentNHibernate;
using FluentNHibernate.Automapping;
using FluentNHibernate.Cfg;
using FluentNHibernate.Cfg.Db;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Tool.hbm2ddl;
using System;

namespace ZalbeTro
{
    public class DatabaseManager
    {
        /// <summary>
        /// Stays null if building fails, because the constructor catches the exception before
        /// assigning it.
        /// </summary>
        public ISessionFactory Factory;

        public DatabaseManager(string Host, string User, string Password, string Database)
        {
            try
            {
                 Factory = Fluently.Configure()
                                .Database(MySQLConfiguration.Standard
                                    .ConnectionString(x => x.Server(Host)
                                        .Username(User)
                                        .Password(Password)
                                        .Database(Database)).Cache(c => c.UseQueryCache().UseMinimalPuts()))
                                .Mappings(a =>
                                    a.FluentMappings
                                        .Add<usersMap>())
                                .BuildSessionFactory();
            }
            catch (Exception E) { Logging.PrintLog((E.InnerException ?? E).ToString(), ConsoleColor.Red); }
            // Runs even after a caught failure, so it does not confirm that Factory is usable.
            Logging.PrintLog("Initialized NHibernate on {0}@{1}", User, Host);
        }
    }
}
