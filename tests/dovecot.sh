#!/bin/sh
# Starts (or stops) a Dovecot IMAP server for tries and tests: 127.0.0.1:10143, its own config,
# mail folder and one user (migrator / migrator), all under /tmp/wlm-dovecot; no system account is made.
dir=/tmp/wlm-dovecot
case "$1" in
stop)
    [ -f "$dir/dovecot.conf" ] && dovecot -c "$dir/dovecot.conf" stop 2>/dev/null
    exit 0;;
esac
command -v dovecot >/dev/null 2>&1 || { echo "dovecot not installed (apt-get install dovecot-imapd)"; exit 1; }
[ -f "$dir/dovecot.conf" ] && dovecot -c "$dir/dovecot.conf" stop 2>/dev/null && sleep 1
rm -rf "$dir/mail" "$dir/run"
mkdir -p "$dir/mail" "$dir/run"
chown mail:mail "$dir/mail"
echo "migrator:{PLAIN}migrator" > "$dir/users"
cat > "$dir/dovecot.conf" <<CONF
base_dir = $dir/run
log_path = $dir/dovecot.log
protocols = imap
listen = 127.0.0.1
ssl = no
disable_plaintext_auth = no
auth_mechanisms = plain login
auth_failure_delay = 0
first_valid_uid = 8
mail_location = maildir:$dir/mail/%u:LAYOUT=fs
namespace inbox {
  inbox = yes
  separator = /
}
passdb {
  driver = passwd-file
  args = scheme=PLAIN username_format=%u $dir/users
}
userdb {
  driver = static
  args = uid=mail gid=mail home=$dir/mail/%u
}
service imap-login {
  inet_listener imap {
    address = 127.0.0.1
    port = 10143
  }
  inet_listener imaps {
    port = 0
  }
}
CONF
dovecot -c "$dir/dovecot.conf"
