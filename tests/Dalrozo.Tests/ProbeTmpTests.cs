using System;
using System.IO;
using System.Linq;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Services.Configuration;
using Unity;
using Xunit;

namespace Dalrozo.Tests
{
    class CatchContext : System.Threading.SynchronizationContext
    {
        public System.Text.StringBuilder Log = new System.Text.StringBuilder();
        public override void Post(System.Threading.SendOrPostCallback d, object state) { try { d(state); } catch (Exception e) { Log.AppendLine("POSTED EXC " + e); } }
    }
    public class ProbeTmpTests
    {
        [Fact]
        public void ProbeAlertes()
        {
            var log = new System.Text.StringBuilder();
            using (var scope = Host.Scope())
            {
                var cfg = scope.Resolve<IConfigurationApplicationService>();
                try { log.AppendLine("smtp=" + cfg.GetConfigurationApplicationParameter(ParametreConfigApplication.SmtpServeur)?.TextValue + " port=" + cfg.GetConfigurationApplicationParameter(ParametreConfigApplication.SmtpPort)?.IntValue + " v6=" + cfg.GetValue<bool>(ParametreConfigApplication.NotificationsEmailViaInterfaceeV6) + " sender=" + cfg.GetConfigurationApplicationParameter(ParametreConfigApplication.SenderEmailActif)?.BoolValue); } catch (Exception e) { log.AppendLine("E1 " + e); }
                var svc = scope.Resolve<Dalrozo.Data.Services.Commun.IAlertesService>();
                var userId = scope.Resolve<Dalrozo.Data.IDbContext>().Database.SqlQuery<int>("SELECT MAX(code_user) FROM utilisateur_configuration WHERE code_parametre = 300").Single();
                log.AppendLine("user=" + userId);
                var m = svc.GetType().GetMethod("BuildBody", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                try { log.AppendLine("body=" + m.Invoke(svc, new object[] { userId })); } catch (Exception e) { log.AppendLine("E2 " + e.GetBaseException()); }
            }
            using (var smtp = new Dalrozo.Stubs.SmtpServer())
            {
                using (var scope = Host.Scope())
                {
                    scope.Resolve<Dalrozo.Data.IDbContext>().Database.ExecuteSqlCommand("UPDATE application_configuration SET valeur_int = @p0 WHERE code_parametre = 563", smtp.Port);
                    var old = System.Threading.SynchronizationContext.Current;
                    var ctx = new CatchContext();
                    System.Threading.SynchronizationContext.SetSynchronizationContext(ctx);
                    try { scope.Resolve<Dalrozo.Data.Services.Commun.IAlertesService>().SendMails(); } catch (Exception e) { log.AppendLine("E4 " + e); }
                    System.Threading.SynchronizationContext.SetSynchronizationContext(old);
                    System.Threading.Thread.Sleep(3000);
                    log.AppendLine("posted: " + ctx.Log + " msgs=" + smtp.Messages.Count);
                }
                try
                {
                    var c = new System.Net.Mail.SmtpClient("127.0.0.1", smtp.Port) { EnableSsl = false, Timeout = 10000 };
                    var msg = new System.Net.Mail.MailMessage(new System.Net.Mail.MailAddress("noreply-dalrozo@notifications.example", "Dalrozo"), new System.Net.Mail.MailAddress("a@b.example")) { Subject = "Dalrozo - Alertes", IsBodyHtml = true, Body = "<b>x</b>" };
                    c.Send(msg);
                    log.AppendLine("sent; got " + smtp.Messages.Count);
                }
                catch (Exception e) { log.AppendLine("E3 " + e); }
            }
            File.WriteAllText("/tmp/ws/alertes.txt", log.ToString());
        }
    }
}
