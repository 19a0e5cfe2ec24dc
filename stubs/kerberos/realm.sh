# Stands in for Windows sign-in (the domain's Kerberos): a throwaway MIT Kerberos realm LOCAL.TEST in a temporary folder,
# its KDC on 127.0.0.1:8888, with the user "user" and the service principal MSSQLSvc/localhost:sqlexpress; the user is signed in.
# Source it (. stubs/kerberos/realm.sh): it exports KRB5_CONFIG, KRB5_KDC_PROFILE and KRB5CCNAME, and sets KRB5_DIR and KDC_PID.
KRB5_DIR=$(mktemp -d)
cat > "$KRB5_DIR/krb5.conf" <<END
[libdefaults]
	default_realm = LOCAL.TEST
	dns_lookup_kdc = false
	dns_canonicalize_hostname = false
	rdns = false
[realms]
	LOCAL.TEST = {
		kdc = 127.0.0.1:8888
	}
END
cat > "$KRB5_DIR/kdc.conf" <<END
[kdcdefaults]
	kdc_ports = 8888
	kdc_tcp_ports = 8888
[realms]
	LOCAL.TEST = {
		database_name = $KRB5_DIR/principal
		key_stash_file = $KRB5_DIR/stash
	}
[logging]
	kdc = FILE:$KRB5_DIR/kdc.log
END
export KRB5_CONFIG="$KRB5_DIR/krb5.conf" KRB5_KDC_PROFILE="$KRB5_DIR/kdc.conf" KRB5CCNAME="FILE:$KRB5_DIR/ccache"
kdb5_util create -s -r LOCAL.TEST -P master >/dev/null
kadmin.local -q "addprinc -pw secret user" >/dev/null 2>&1
kadmin.local -q "addprinc -randkey MSSQLSvc/localhost:sqlexpress" >/dev/null 2>&1
krb5kdc -n 2>/dev/null & KDC_PID=$!
for i in 1 2 3 4 5 6 7 8 9 10; do echo secret | kinit user >/dev/null 2>&1 && break; sleep 0.5; done
klist -s
