using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.Golobal;
using RenmeTra.Bizlogic.Service;
using RenmeTra.Login.Service.Models;
using RenmeTra.Login.Service.Services;

namespace RenmeTra.Login.Service.Common
{
}
